/*
 * Tests the model components: the tolerance that decides which line ends share a node,
 * DuplicateModel copying a solved model while dropping and adding design elements, and the extract
 * components over a model or a given subset of its elements. The aliases bind the truss, support
 * and load names to EQlib.Plugin.Components. Each test wires components, runs them with
 * Definition.Run in dependency order, and reads their outputs.
 */
using System.Linq;
using EQlib.Plugin.ModelComponents;
using EQnet.Plugin.Components.SolverComponents;
using Rhino.Geometry;
using Xunit;
using ConstructLoadNode = EQlib.Plugin.Components.ConstructLoadNode;
using ConstructSupportNode = EQlib.Plugin.Components.ConstructSupportNode;
using ConstructTruss = EQlib.Plugin.Components.ConstructTruss;

namespace EQlib.Tests
{
    public class ModelComponentTests
    {
        private static readonly Point3d A = new Point3d(0, 0, 0), B = new Point3d(1, 0, 0);

        [Fact]
        public void TheToleranceInputDecidesWhichEndsShareANode()
        {
            // The second line starts 0.05 from B.
            var truss = new ConstructTruss().Set(0, new Line(A, B), new Line(new Point3d(1.05, 0, 0), new Point3d(2, 0, 0)));
            // A tolerance of 0.1 covers the 0.05 gap, which the unset default does not.
            var joined = new ConstructModel().Wire(0, truss).Set(1, 0.1);
            var apart = new ConstructModel().Wire(0, truss);
            Definition.Run(truss, joined, apart);

            // Joined: B and (1.05, 0, 0) merge into one node, giving 3; apart, all 4 ends stay
            // separate.
            Assert.Equal(3, ((Model)joined.Out()[0]).Nodes.Count);
            Assert.Equal(4, ((Model)apart.Out()[0]).Nodes.Count);
        }

        [Fact]
        public void ADuplicateStartsFromTheSolveWithoutTheSkippedAndWithTheNewElements()
        {
            var truss = new ConstructTruss().Set(0, new Line(A, B)).Set(2, IsotropicMaterial.Create(1000, 0));
            var supports = new ConstructSupportNode().Set(0, A, B).Set(1, true, false);
            var load = new ConstructLoadNode().Set(0, B).Set(1, new Vector3d(10, 0, 0));
            var model = new ConstructModel().Wire(0, truss).Wire(0, supports).Wire(0, load);
            var solver = new SolveNewtonRaphsonComponent().Wire(0, model).Set(2, 50);
            Definition.Run(truss, supports, load, model, solver);
            var solved = (Model)solver.Out()[0];
            // end is node 1's location after solving, moved by the 10-unit load in x.
            var end = solved.Nodes[1].Location;

            // The new load is placed at the solved end so it falls on an existing node.
            var newLoad = new ConstructLoadNode().Set(0, (Point3d)end).Set(1, new Vector3d(0, 1, 0));
            // The new load is wired into input 1 and the old load into input 2; the expected
            // result drops the old load and adds the new one.
            var duplicate = new DuplicateModel().Wire(0, solver).Wire(1, newLoad).Wire(2, load);
            var copy = new DuplicateModel().Wire(0, solver);
            Definition.Run(newLoad, duplicate, copy);

            var result = (Model)duplicate.Out()[0];
            var ids = result.DesignElements.Select(o => o.ID).ToList();
            // The duplicate starts from the solved positions: A and the moved end, not B.
            Assert.Equal(new[] { A, (Point3d)end }, result.Nodes.Select(o => (Point3d)o.Location));
            Assert.DoesNotContain(((DesignElement)load.Out()[0]).ID, ids);
            Assert.Contains(((DesignElement)newLoad.Out()[0]).ID, ids);
            // The solved model keeps its four elements and its node position, so duplicating
            // leaves the source model unchanged.
            Assert.Equal(4, solved.DesignElements.Count);
            Assert.Equal(end, solved.Nodes[1].Location);
            // With no elements added or skipped, the copy keeps the same element IDs in the same
            // order.
            Assert.Equal(solved.DesignElements.Select(o => o.ID), ((Model)copy.Out()[0]).DesignElements.Select(o => o.ID));
        }

        [Fact]
        public void ExtractGivesTheGeometryAndElementsOfTheModelOrOfThoseGiven()
        {
            // Two lines that share B.
            var truss = new ConstructTruss().Set(0, new Line(A, B), new Line(B, new Point3d(2, 0, 0)));
            var other = new ConstructTruss().Set(0, new Line(A, B));
            var model = new ConstructModel().Wire(0, truss);
            var all = new ExtractGeometry().Wire(0, model);
            // Three elements are wired into input 1, but only two come out at output 1.
            var some = new ExtractGeometry().Wire(0, model).Wire(1, truss).Wire(1, other);
            var newer = new Plugin.Components.ExtractGeometry().Wire(0, model).Wire(1, other).Wire(1, truss);
            var older = new Components.ExtractGeometryComponent().Wire(0, model);
            var olderModel = new Components.ModelComponents.ConstructModelComponent().Wire(0, truss);
            Definition.Run(truss, other, model, all, some, newer, older, olderModel);

            Assert.Equal(2, all.Out(0).Count);
            // Output 1 lists the model's elements with the truss IDs in the order the truss
            // component produced them.
            Assert.Equal(truss.Out().Select(o => ((DesignElement)o).ID), all.Out(1).Select(o => ((DesignElement)o).ID));
            Assert.Equal(2, some.Out(1).Count);
            Assert.Equal(2, newer.Out().Count);
            Assert.Equal(2, older.Out().Count);
            // The older model component also merges the shared end B, giving 3 nodes from 4 line
            // ends.
            Assert.Equal(3, ((Model)olderModel.Out()[0]).Nodes.Count);
        }
    }
}
