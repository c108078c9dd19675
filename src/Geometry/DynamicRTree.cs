using System.Collections.Generic;
using Rhino.Geometry;

namespace EQlib.Geometry
{
    /// <summary>
    /// Items at points, found by location, that can be added to after the tree is built.
    /// </summary>
    public class DynamicRTree<T> where T : class
    {
        private readonly RTree _rTree = new RTree();
        private readonly List<T> _items = new List<T>();

        public void Insert(Point3d location, T item)
        {
            _rTree.Insert(location, _items.Count);
            _items.Add(item);
        }

        public T? FindFirst(Point3d location, double tolerance)
        {
            T? found = null;
            _rTree.Search(new Sphere(location, tolerance), (sender, e) =>
            {
                found = _items[e.Id];
                e.Cancel = true;
            });
            return found;
        }
    }
}
