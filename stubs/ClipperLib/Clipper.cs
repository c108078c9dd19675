// Stand-in for the API of the Clipper polygon-clipping library (ClipperLib: Clipper, IntPoint,
// PolyTree and PolyNode, and its enums) as the plug-in calls it. The clipping itself is handed on
// to the Clipper2 package (Clipper2Lib's Clipper64 with PolyTree64).
using System;
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace ClipperLib
{
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(double x, double y)
        {
            X = (long)Math.Round(x);
            Y = (long)Math.Round(y);
        }
    }

    public enum PolyType { ptSubject, ptClip }

    public enum ClipType { ctIntersection, ctUnion, ctDifference, ctXor }

    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative }

    public class PolyNode
    {
        private PolyNode? _parent;

        public List<IntPoint> Contour { get; } = new List<IntPoint>();

        public List<PolyNode> Childs { get; } = new List<PolyNode>();

        public bool IsHole { get; private set; }

        /// <summary>
        /// The next node in depth-first order: the first child, else the next sibling of this node
        /// or of its nearest ancestor that has one; null after the last.
        /// </summary>
        public PolyNode? GetNext() => Childs.Count > 0 ? Childs[0] : NextSibling();

        private PolyNode? NextSibling()
        {
            if (_parent == null)
                return null;
            int index = _parent.Childs.IndexOf(this);
            return index < _parent.Childs.Count - 1 ? _parent.Childs[index + 1] : _parent.NextSibling();
        }

        internal int Add(PolyPath64 path)
        {
            int total = 0;
            for (int i = 0; i < path.Count; i++)
            {
                var child = new PolyNode { _parent = this, IsHole = path[i].IsHole };
                child.Contour.AddRange(path[i].Polygon.Select(o => new IntPoint(o.X, o.Y)));
                Childs.Add(child);
                total += 1 + child.Add(path[i]);
            }
            return total;
        }
    }

    public class PolyTree : PolyNode
    {
        public PolyNode? GetFirst() => Childs.Count > 0 ? Childs[0] : null;

        /// <summary>
        /// The number of nodes in the tree.
        /// </summary>
        public int Total { get; internal set; }
    }

    public class Clipper
    {
        private readonly Paths64 _subject = new Paths64();
        private readonly Paths64 _clip = new Paths64();

        /// <summary>
        /// Closed paths only, as the plug-in adds them.
        /// </summary>
        public bool AddPath(List<IntPoint> path, PolyType polyType, bool closed)
        {
            if (!closed)
                throw new NotSupportedException("Open paths are not supported.");
            (polyType == PolyType.ptSubject ? _subject : _clip).Add(new Path64(path.Select(o => new Point64(o.X, o.Y))));
            return path.Count > 2;
        }

        public bool AddPaths(List<List<IntPoint>> paths, PolyType polyType, bool closed) =>
            paths.Aggregate(false, (added, path) => AddPath(path, polyType, closed) | added);

        /// <summary>
        /// Clipper2 takes one fill rule for both sides: each side is first united by its own rule,
        /// after which the rule no longer matters.
        /// </summary>
        public bool Execute(ClipType clipType, PolyTree polytree, PolyFillType subjFillType, PolyFillType clipFillType)
        {
            var clipper = new Clipper64();
            clipper.AddSubject(Clipper2Lib.Clipper.Union(_subject, (FillRule)subjFillType));
            clipper.AddClip(Clipper2Lib.Clipper.Union(_clip, (FillRule)clipFillType));
            var tree = new PolyTree64();
            bool result = clipper.Execute((Clipper2Lib.ClipType)(clipType + 1), FillRule.NonZero, tree);
            polytree.Childs.Clear();
            polytree.Total = polytree.Add(tree);
            return result;
        }
    }
}
