// Stand-in for Grasshopper's data trees (Grasshopper.Kernel.Data): a parameter's data is a list of
// branches, each under a path such as {0;1}.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
    public class GH_Path
    {
        public GH_Path(params int[] args) { Indices = args; }

        public int[] Indices { get; }

        public override bool Equals(object obj) => obj is GH_Path other && Indices.SequenceEqual(other.Indices);

        public override int GetHashCode() => Indices.Aggregate(17, (h, i) => h * 31 + i);

        public override string ToString() => "{" + string.Join(";", Indices) + "}";
    }

    public interface IGH_Structure
    {
        IList<GH_Path> Paths { get; }
        int DataCount { get; }
        bool IsEmpty { get; }
        IList get_Branch(GH_Path path);
        IEnumerable<IGH_Goo> AllData(bool skipNulls);
    }

    /// <summary>Branches in the order their paths were first used; enumerating gives every non-null item.</summary>
    public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
    {
        /// <summary>
        /// Paths keep the order they were first used here; Grasshopper's GH_Structure keeps its
        /// paths sorted, so Paths and AllData can come out in another order there.
        /// </summary>
        private readonly List<GH_Path> _paths = new();
        private readonly List<List<T>> _branches = new();

        public IList<GH_Path> Paths => _paths;

        public int DataCount => _branches.Sum(b => b.Count);

        public bool IsEmpty => DataCount == 0;

        /// <summary>
        /// A path with no branch makes IndexOf give -1, and this throws
        /// ArgumentOutOfRangeException; Grasshopper returns null.
        /// </summary>
        public List<T> get_Branch(GH_Path path) => _branches[_paths.IndexOf(path)];

        IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);

        public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);

        public void AppendRange(IEnumerable<T> data, GH_Path path) => EnsurePath(path).AddRange(data);

        /// <summary>Sets the item at index, padding the branch with nulls.</summary>
        public void Insert(T data, GH_Path path, int index)
        {
            var branch = EnsurePath(path);
            while (branch.Count <= index)
                branch.Add(default);
            branch[index] = data;
        }

        public void Clear()
        {
            _paths.Clear();
            _branches.Clear();
        }

        public IEnumerable<IGH_Goo> AllData(bool skipNulls) =>
            _branches.SelectMany(b => b).Where(g => !skipNulls || g != null).Cast<IGH_Goo>();

        public IEnumerator<T> GetEnumerator() => AllData(true).Cast<T>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private List<T> EnsurePath(GH_Path path)
        {
            if (!_paths.Contains(path))
            {
                _paths.Add(path);
                _branches.Add(new List<T>());
            }
            return get_Branch(path);
        }
    }
}
