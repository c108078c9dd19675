/*
 * Models a shell on a trimmed NURBS face, giving each knot span the face covers a ShellIga
 * objective with shape values up to second derivatives at its integration points. Reference
 * geometry (tangents and second derivatives) is evaluated on a copy of the surface. It is passed
 * along with membrane and bending stiffness derived from the isotropic material, the thickness and
 * the prestress. Strategy decides whether that data is set once while building or refreshed from
 * the solved surface before every compute. After a solve the face's brep is rebuilt, and an
 * analysis mesh with per-vertex surface parameters can be produced from it.
 */
using EQlib.Integration;
using EQlib.Nurbs;
using EQlib.Objectives;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EQlib.DesignElements
{
	public class ShellNurbsElement : DesignElement
	{
		private Vector3d _prestress;

		private double _thickness;

		public NurbsSurface RefNurbsSurface { get; private set; }

		public NurbsSurfaceEntity NurbsSurfaceEntity { get; private set; }

		public IsotropicMaterial Material { get; }

		public Vector3d Prestress
		{
			get => this._prestress;
			set
			{
				this._prestress = value;
				this.Updated = true;
			}
		}

		public double Thickness
		{
			get => this._thickness;
			set
			{
				this._thickness = value;
				this.Updated = true;
			}
		}

		public Strategies Strategy { get; }

		public BrepFace Face { get; private set; }

		public NurbsSurface Surface => this.NurbsSurfaceEntity.Value;

		public ControlMesh ControlMesh { get; private set; }

		public List<(int Row, int Col, List<SurfaceIntegrator.IntegrationPoint> Integrations)> IntegrationPoints { get; set; }

		private List<ShellIga> Objectives { get; set; }

		private ShellNurbsElement(Guid id, HashSet<string> tags, NurbsSurface refNurbsSurface, NurbsSurfaceEntity nurbsSurfaceEntity, BrepFace face, double thickness, IsotropicMaterial material, Vector3d prestress, Strategies strategy)
			: base(id, tags)
		{
			this.RefNurbsSurface = refNurbsSurface;
			this.NurbsSurfaceEntity = nurbsSurfaceEntity;
			this.Face = face;
			this.Material = material;
			this._thickness = thickness;
			this._prestress = prestress;
			this.Strategy = strategy;
		}

		public static ShellNurbsElement Create(NurbsSurfaceEntity nurbsSurfaceEntity, BrepFace face, double thickness, IsotropicMaterial material, Vector3d prestress, NurbsSurface refGeometry, Strategies strategy, string tags)
		{
			// An explicit refGeometry becomes the reference shape. Without one, a shallow copy of
			// the entity's current surface is used.
			NurbsSurface refNurbsSurface = refGeometry ?? (NurbsSurface)nurbsSurfaceEntity.Value.DuplicateShallow();

			return new ShellNurbsElement(Guid.NewGuid(), DesignElement.CreateTags(tags), refNurbsSurface, nurbsSurfaceEntity, face, thickness, material, prestress, strategy);
		}

		/// <summary>
		/// Keeps the ID, material and shared entity but copies the brep and reference surface, so
		/// each element rebuilds its own brep after a solve.
		/// </summary>
		public override DesignElement Duplicate()
		{
			BrepFace face = ((Brep)this.Face.Brep.DuplicateShallow()).Faces[0];
			NurbsSurface refNurbsSurface = (NurbsSurface)this.RefNurbsSurface.DuplicateShallow();
			return new ShellNurbsElement(this.ID, this.Tags, refNurbsSurface, this.NurbsSurfaceEntity, face, this.Thickness, this.Material, this.Prestress, this.Strategy);
		}

		public override void Update()
		{
			// Rebuilds the reference data when Thickness or Prestress changed here, or when the
			// material reports a change.
			if (!this.Updated && !this.Material.Updated)
			{
				return;
			}
			this.UpdateReference();
		}

		private void UpdateReference()
		{
			double e = this.Material.YoungsModulus, nu = this.Material.PoissonsRatio;
			// Plane-stress stiffness uses scale for the direct terms, nu·scale for the coupling
			// and (1 − nu)/2·scale for shear, with zeros elsewhere. For E = 210000 and nu = 0.3,
			// scale = 210000 / 0.91 ≈ 230769, coupling ≈ 69231 and shear ≈ 80769.
			double membraneScale = e / (1 - Math.Pow(nu, 2));
			Weight3 membraneStiffness = new(membraneScale, nu * membraneScale, 0, membraneScale, 0, (1 - nu) / 2 * membraneScale);
			// Same pattern, scaled by E·t²/(12(1 − nu²)). With t = 0.01 and the numbers above this
			// gives 210000·0.0001/10.92 ≈ 1.923.
			double bendingScale = e * Math.Pow(this.Thickness, 2) / (12 * (1 - Math.Pow(nu, 2)));
			Weight3 bendingStiffness = new(bendingScale, nu * bendingScale, 0, bendingScale, 0, (1 - nu) / 2 * bendingScale);

			for (int i = 0; i < this.Objectives.Count; i++)
			{
				ShellIga objective = this.Objectives[i];
				List<SurfaceIntegrator.IntegrationPoint> integrations = this.IntegrationPoints[i].Integrations;
				for (int j = 0; j < integrations.Count; j++)
				{
					double u = integrations[j].U;
					double v = integrations[j].V;
					// Derivative order 2 yields dS/du, dS/dv, then d²S/du², d²S/dudv and d²S/dv²
					// in that order. i pairs an objective with its group, and j is the point
					// within it.
					Utility.AssertTrue(this.RefNurbsSurface.Evaluate(u, v, 2, out _, out Vector3d[] derivatives));
					Vector3d tangentU = derivatives[0];
					Vector3d tangentV = derivatives[1];
					Vector3d hessianUU = derivatives[2];
					Vector3d hessianUV = derivatives[3];
					Vector3d hessianVV = derivatives[4];
					objective.UpdateReference(j, tangentU, tangentV, hessianUU, hessianUV, hessianVV, membraneStiffness, bendingStiffness, this.Prestress, this.Thickness);
				}
			}
		}

		protected override void OnCollectGeometries(ModelBuilder builder)
		{
			this.NurbsSurfaceEntity = builder.GetOrAddGeometry(this.NurbsSurfaceEntity);
		}

		protected override void OnCreateControlMesh(ModelBuilder builder)
		{
			this.ControlMesh = builder.GetOrAddControlMesh(this.NurbsSurfaceEntity);
		}

		protected override void OnCreateObjectivesAndConstraints(ModelBuilder builder)
		{
			double tolerance = builder.AbsoluteTolerance;
			this.IntegrationPoints = SurfaceIntegrator.ComputeGrouped(this.Face, tolerance).ToList();
			this.Objectives = new List<ShellIga>(this.IntegrationPoints.Count);

			// 1. Setup basis
			NurbsSurface surface = (NurbsSurface)this.Face.UnderlyingSurface();
			int degreeU = surface.Degree(0), degreeV = surface.Degree(1);

			KnotVector knotsU = KnotVector.Create(degreeU, surface.KnotsU);
			KnotVector knotsV = KnotVector.Create(degreeV, surface.KnotsV);

			// Shape values up to second derivatives. The buffer is reused for each point, so each
			// point stores a copy through DuplicateValues.
			NurbsSurfaceShapeFunction values = NurbsSurfaceShapeFunction.Create(degreeU, degreeV, 2);

			// 2. Define objective for each span
			foreach ((int row, int col, List<SurfaceIntegrator.IntegrationPoint> integrations) in this.IntegrationPoints)
			{
				ShellIga objective = new(NurbsUtility.NonzeroNodes(this.ControlMesh, knotsU, knotsV, row, col));

				foreach (SurfaceIntegrator.IntegrationPoint pt in integrations)
				{
					double u = pt.U, v = pt.V;

					if (surface.IsRational)
					{
						values.Compute(knotsU, knotsV, u, v, surface.Points.GetWeight);
					}
					else
					{
						values.Compute(knotsU, knotsV, u, v);
					}

					objective.Add(values.DuplicateValues(), pt.Weight);
				}

				this.Objectives.Add(objective);
			}

			// Other strategies fix the reference once here. UpdatedReference waits for
			// OnBeforeCompute, which first recopies the solved surface.
			if (this.Strategy != Strategies.UpdatedReference)
			{
				this.UpdateReference();
			}
			builder.AddObjectives(this.Objectives);
		}

		protected override void OnBeforeCompute(Model model)
		{
			if (this.Strategy == Strategies.UpdatedReference)
			{
				this.RefNurbsSurface = (NurbsSurface)this.NurbsSurfaceEntity.Value.DuplicateShallow();
				this.UpdateReference();
			}
		}

		protected override void OnAfterSolve(Model model)
		{
			// A shared entity is rebuilt from the control mesh only once per model timestamp.
			if (this.NurbsSurfaceEntity.Timestamp != model.Timestamp)
			{
				this.NurbsSurfaceEntity.Update(this.ControlMesh);
				this.NurbsSurfaceEntity.Timestamp = model.Timestamp;
			}

			double tolerance = model.Settings.AbsoluteTolerance;

			// Adds the solved surface, points face 0 at it, refits the trim edges and compacts
			// away the old surface before reading Face again.
			Brep brep = this.Face.Brep;
			int index = brep.AddSurface(this.NurbsSurfaceEntity.Value);
			Utility.AssertTrue(brep.Faces[0].ChangeSurface(index));
			Utility.AssertTrue(brep.Faces[0].RebuildEdges(tolerance, true, true));
			_ = brep.Compact();

			this.Face = brep.Faces[0];
			this.BoundingBox = this.Face.GetBoundingBox(false);
		}

		public override void DrawWires(DrawWiresArgs e)
		{
			e.Pipeline.DrawBrepWires(this.Face.Brep, e.Color, e.Thickness);
		}

		public override void DrawMeshes(DrawMeshesArgs e)
		{
			e.Pipeline.DrawBrepShaded(this.Face.Brep, e.Material);
		}

		public override void Bake(BakeArgs e)
		{
			e.AddObject(this.Face.Brep);
		}

		public override IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e)
		{
			yield return this.Face.Brep;
		}

		public (Mesh Mesh, Vector3d[] Parameters) CreateAnalysisMesh(MeshingParameters meshingParameters)
		{
			Mesh[] meshes = Mesh.CreateFromBrep(this.Face.Brep, meshingParameters);

			List<Vector3d> parameters = new();
			Surface underlyingSurface = this.Face.UnderlyingSurface();
			Interval uDomain = underlyingSurface.Domain(0);
			Interval vDomain = underlyingSurface.Domain(1);
			foreach (Mesh mesh in meshes)
			{
				for (int i = 0; i < mesh.Vertices.Count; i++)
				{
					Point2f textureCoordinate = mesh.TextureCoordinates[i];
					// Texture coordinates are treated as normalised to 0..1, and ParameterAt maps
					// them onto the surface domain: with a u domain of [2, 6], 0.25 gives 3.
					double u = uDomain.ParameterAt(textureCoordinate.X), v = vDomain.ParameterAt(textureCoordinate.Y);
					// These hold (u, v, 0) parameters per vertex, in the same
					// order as the vertices after Append.
					parameters.Add(new Vector3d(u, v, 0));
				}
			}

			// Append puts the later meshes' vertices after the first mesh's, matching the order in
			// which parameters were collected above.
			for (int i = 1; i < meshes.Length; i++)
			{
				meshes[0].Append(meshes[i]);
			}

			return (meshes[0], parameters.ToArray());
		}
	}
}
