/*
 * Applies a load spread over a trimmed NURBS face as one LoadIga objective per knot span, each
 * holding that span's integration points. Building the model registers the shared surface entity
 * and control mesh and stores shape-function values for each point. It then passes tangents, the
 * load vector in global coordinates and a projection plane, all taken from a reference copy of the
 * surface. Strategy and IsLocalLoad decide when that reference data is refreshed, and after each
 * solve the face's brep is rebuilt around the solved surface.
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
	public class LoadNurbsSurfaceElement : DesignElement
	{
		private Vector3d _load;

		public Strategies Strategy { get; }

		/// <summary>
		/// Shallow copy taken at creation. Frames and load directions are evaluated on it, and only
		/// the UpdatedReference strategy recopies it from the solved surface.
		/// </summary>
		public NurbsSurface RefNurbsSurface { get; private set; }

		public NurbsSurfaceEntity NurbsSurfaceEntity { get; private set; }

		public Vector3d Load
		{
			get => this._load;
			set
			{
				this._load = value;
				this.Updated = true;
			}
		}

		public bool IsLocalLoad { get; }

		public Plane? Projection { get; }

		public NurbsSurface NurbsSurface => this.NurbsSurfaceEntity.Value;

		public ControlMesh ControlMesh { get; private set; }

		public BrepFace Face { get; private set; }

		/// <summary>
		/// The i-th group belongs to Objectives[i]; UpdateReference depends on that pairing and on
		/// the order of points inside each group.
		/// </summary>
		public List<(int Row, int Col, List<SurfaceIntegrator.IntegrationPoint> Integrations)> IntegrationPoints { get; set; }

		private List<LoadIga> Objectives { get; set; }

		private LoadNurbsSurfaceElement(Guid id, HashSet<string> tags, NurbsSurface refNurbsSurface, NurbsSurfaceEntity nurbsSurfaceEntity, BrepFace face, Vector3d load, bool localLoad, Plane? projection, Strategies strategy)
			: base(id, tags)
		{
			this.RefNurbsSurface = refNurbsSurface;
			this.NurbsSurfaceEntity = nurbsSurfaceEntity;
			this.Face = face;
			this._load = load;
			this.IsLocalLoad = localLoad;
			this.Projection = projection;
			this.Strategy = strategy;
		}

		public static LoadNurbsSurfaceElement Create(NurbsSurfaceEntity nurbsSurfaceEntity, BrepFace face, Vector3d load, bool isLocalLoad, Plane? projection, Strategies strategy, string tags)
		{
			NurbsSurface refGeometry = (NurbsSurface)nurbsSurfaceEntity.Value.DuplicateShallow();

			return new LoadNurbsSurfaceElement(Guid.NewGuid(), DesignElement.CreateTags(tags), refGeometry, nurbsSurfaceEntity, face, load, isLocalLoad, projection, strategy);
		}

		private void UpdateReference()
		{
			for (int i = 0; i < this.Objectives.Count; i++)
			{
				LoadIga objective = this.Objectives[i];
				List<SurfaceIntegrator.IntegrationPoint> integrations = this.IntegrationPoints[i].Integrations;
				for (int j = 0; j < integrations.Count; j++)
				{
					double u = integrations[j].U;
					double v = integrations[j].V;
					// Derivative order 1 gives derivatives[0] = dS/du and derivatives[1] = dS/dv.
					// j is the point's index in the order the points were added to the objective.
					Utility.AssertTrue(this.RefNurbsSurface.Evaluate(u, v, 1, out _, out Vector3d[] derivatives));
					Vector3d tangentU = derivatives[0];
					Vector3d tangentV = derivatives[1];
					// Rhino's Plane constructor orthonormalises the tangents: XAxis lies along
					// tangentU, YAxis is the part of tangentV perpendicular to it, and ZAxis is
					// the unit normal.
					Plane referenceFrame = new(Point3d.Origin, tangentU, tangentV);
					// A local load is read in that frame, so Load (0, 0, -2) becomes twice the
					// unit normal, reversed, and turns as the surface turns.
					Vector3d load = this.IsLocalLoad ? this.Load.X * referenceFrame.XAxis + this.Load.Y * referenceFrame.YAxis + this.Load.Z * referenceFrame.ZAxis : this.Load;
					// Uses the local frame when no fixed projection plane was given.
					Plane projection = this.Projection ?? referenceFrame;
					objective.UpdateReference(j, tangentU, tangentV, load, projection);
				}
			}
		}

		public override void Update()
		{
			if (!this.Updated)
			{
				return;
			}

			this.UpdateReference();
		}

		public override DesignElement Duplicate()
		{
			// Keeps the ID and the shared surface entity but gets its own brep and reference
			// surface, so each element rebuilds its own brep after a solve.
			BrepFace face = ((Brep)this.Face.Brep.DuplicateShallow()).Faces[0];
			NurbsSurface refNurbsSurface = (NurbsSurface)this.RefNurbsSurface.DuplicateShallow();
			return new LoadNurbsSurfaceElement(this.ID, this.Tags, refNurbsSurface, this.NurbsSurfaceEntity, face, this.Load, this.IsLocalLoad, this.Projection, this.Strategy);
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
			this.Objectives = new List<LoadIga>(this.IntegrationPoints.Count);

			// 1. Setup basis
			NurbsSurface surface = (NurbsSurface)this.Face.UnderlyingSurface();
			int degreeU = surface.Degree(0), degreeV = surface.Degree(1);

			KnotVector knotsU = KnotVector.Create(degreeU, surface.KnotsU);
			KnotVector knotsV = KnotVector.Create(degreeV, surface.KnotsV);

			NurbsSurfaceShapeFunction values = NurbsSurfaceShapeFunction.Create(degreeU, degreeV, 1);

			// 2. Define objective for each span
			foreach ((int row, int col, List<SurfaceIntegrator.IntegrationPoint> integrations) in this.IntegrationPoints)
			{
				LoadIga objective = new(NurbsUtility.NonzeroNodes(this.ControlMesh, knotsU, knotsV, row, col));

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
			builder.AddObjectives(this.Objectives);
			// Other strategies fix the reference data once here. UpdatedReference waits for
			// OnBeforeCompute, where a fresh reference copy is made first.
			if (this.Strategy != Strategies.UpdatedReference)
			{
				this.UpdateReference();
			}
		}

		protected override void OnBeforeCompute(Model model)
		{
			if (this.Strategy == Strategies.UpdatedReference)
			{
				this.RefNurbsSurface = (NurbsSurface)this.NurbsSurfaceEntity.Value.DuplicateShallow();
				this.UpdateReference();
			}

			// A local load follows the reference frame, so it is passed to the objectives again
			// before every compute.
			if (this.IsLocalLoad)
			{
				this.UpdateReference();
			}
		}

		protected override void OnAfterSolve(Model model)
		{
			// Entities from GetOrAddGeometry may be shared. The timestamp makes the entity rebuild
			// from the control mesh once per model timestamp, not once per element.
			if (this.NurbsSurfaceEntity.Timestamp != model.Timestamp)
			{
				this.NurbsSurfaceEntity.Update(this.ControlMesh);
				this.NurbsSurfaceEntity.Timestamp = model.Timestamp;
			}

			double tolerance = model.Settings.AbsoluteTolerance;

			Brep brep = this.Face.Brep;
			// Adds the solved surface to the brep, points face 0 at it and refits its trim edges.
			// Compact then drops the surface that is no longer used, and Face is read again from
			// the compacted brep.
			int index = brep.AddSurface(this.NurbsSurfaceEntity.Value);
			Utility.AssertTrue(brep.Faces[0].ChangeSurface(index));
			Utility.AssertTrue(brep.Faces[0].RebuildEdges(tolerance, true, true));
			_ = brep.Compact();

			this.Face = brep.Faces[0];
			this.BoundingBox = this.Face.GetBoundingBox(false);
		}

		public override void DrawWires(DrawWiresArgs e)
		{
			e.Pipeline.DrawBrepWires(this.Face.Brep, e.Color);
		}

		public override void DrawMeshes(DrawMeshesArgs e)
		{
			e.Pipeline.DrawBrepShaded(this.Face.Brep, e.Material);
		}

		public override void Bake(BakeArgs e)
		{
			e.AddObject(this.NurbsSurface);
		}

		public override IEnumerable<GeometryBase> ExtractGeometry(ExtractGeometryArgs e)
		{
			yield return this.NurbsSurface;
		}
	}
}
