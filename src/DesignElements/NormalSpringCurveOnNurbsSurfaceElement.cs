/*
 * Places springs along a curve given in the surface's parameter space and gives them the surface
 * normal, grouped into NormalSpringIga objectives by knot span. Building the model registers the
 * shared surface entity and control mesh, then walks the curve's integration points. A new
 * objective opens whenever a point starts a span, and each point's shape values, normal and
 * stiffness go to the current objective. After a solve the entity is rebuilt once per model
 * timestamp, and SetNormal can later override the direction in every objective.
 */
using EQlib.Integration;
using EQlib.Nurbs;
using EQlib.Objectives;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace EQlib.DesignElements
{
	public class NormalSpringCurveOnNurbsSurfaceElement : DesignElement
	{
		public NurbsSurfaceEntity NurbsSurfaceEntity { get; private set; }

		public NurbsCurve ParameterCurve { get; private set; }

		public double Stiffness { get; private set; }

		public NurbsSurface NurbsSurface => this.NurbsSurfaceEntity.Value;

		public ControlMesh ControlMesh { get; private set; }

		private List<NormalSpringIga> Objectives { get; set; }

		private NormalSpringCurveOnNurbsSurfaceElement(Guid id, HashSet<string> tags, NurbsSurfaceEntity nurbsSurfaceEntity, NurbsCurve parameterCurve, double stiffness)
			: base(id, tags)
		{
			this.NurbsSurfaceEntity = nurbsSurfaceEntity;
			this.ParameterCurve = parameterCurve;
			this.Stiffness = stiffness;
			this.BoundingBox = this.NurbsSurface.GetBoundingBox(false);
		}

		public static NormalSpringCurveOnNurbsSurfaceElement Create(NurbsSurfaceEntity nurbsSurfaceEntity, NurbsCurve nurbsCurve, double stiffness, string tags)
		{
			return new NormalSpringCurveOnNurbsSurfaceElement(Guid.NewGuid(), DesignElement.CreateTags(tags), nurbsSurfaceEntity, nurbsCurve, stiffness);
		}

		public override DesignElement Duplicate()
		{
			return new NormalSpringCurveOnNurbsSurfaceElement(this.ID, this.Tags, this.NurbsSurfaceEntity, this.ParameterCurve, this.Stiffness);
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
			this.Objectives = new List<NormalSpringIga> { };

			// 1. Setup basis
			NurbsSurface surface = this.NurbsSurface;
			double tolerance = builder.AbsoluteTolerance;
			ControlMesh controlMesh = builder.ControlMeshes.Find(this.NurbsSurfaceEntity);

			int degreeU = surface.Degree(0), degreeV = surface.Degree(1);

			KnotVector knotsU = KnotVector.Create(degreeU, surface.KnotsU);
			KnotVector knotsV = KnotVector.Create(degreeV, surface.KnotsV);

			NurbsSurfaceShapeFunction values = NurbsSurfaceShapeFunction.Create(surface.Degree(0), surface.Degree(1), 1);

			// 2. Define objective for each span
			NormalSpringIga objective = null;
			// Points arrive span by span. LocalIndex 0 marks the first point of a span and creates
			// its objective from the span that UpperSpan finds at that point, and later points of
			// the span join the same objective. The sequence must therefore start with LocalIndex
			// 0.
			foreach (CurveOnSurfaceIntegrator.IntegrationPoint pt in CurveOnSurfaceIntegrator.Compute(surface, this.ParameterCurve, tolerance))
			{
				double u = pt.U, v = pt.V;
				if (pt.LocalIndex == 0)
				{
					int spanU = knotsU.UpperSpan(u), spanV = knotsV.UpperSpan(v);
					objective = new NormalSpringIga(NurbsUtility.NonzeroNodes(controlMesh, knotsU, knotsV, spanU, spanV));
					this.Objectives.Add(objective);
				}

				if (surface.IsRational)
				{
					values.Compute(knotsU, knotsV, u, v, surface.Points.GetWeight);
				}
				else
				{
					values.Compute(knotsU, knotsV, u, v);
				}

				// The normal comes from the current surface at build time and stays fixed in the
				// objective unless SetNormal replaces it.
				Vector3d normal = this.NurbsSurface.NormalAt(u, v);

				// A copy is stored because values is recomputed in place for the next point.
				objective.Add(values.DuplicateValues(), normal, this.Stiffness);
			}
			builder.AddObjectives(this.Objectives);
		}

		/// <summary>
		/// The timestamp check rebuilds a possibly shared entity once per model timestamp; the
		/// bounding box is then taken from the solved surface.
		/// </summary>
		protected override void OnAfterSolve(Model model)
		{
			if (this.NurbsSurfaceEntity.Timestamp != model.Timestamp)
			{
				this.NurbsSurfaceEntity.Update(this.ControlMesh);
				this.NurbsSurfaceEntity.Timestamp = model.Timestamp;
			}

			this.BoundingBox = this.NurbsSurface.GetBoundingBox(false);
		}

		/// <summary>
		/// Scales the vector to unit length and gives that one direction to every objective,
		/// replacing the normals set at each point during building.
		/// </summary>
		public void SetNormal(Vector3d normal)
		{
			normal /= normal.Length;
			foreach (NormalSpringIga objective in this.Objectives)
			{
				objective.SetNormal(normal);
			}
		}
	}
}
