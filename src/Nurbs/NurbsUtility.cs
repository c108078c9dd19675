using System.Collections.Generic;

namespace EQlib.Nurbs;

public static class NurbsUtility
{
    /// <summary>
    /// The sum of the node locations weighted by one row of the shape functions: the point for row
    /// 0, a derivative of the geometry for the others.
    /// </summary>
    public static Vector3 EvaluateGeometry(IReadOnlyList<Node> nodes, MatrixX shapeFunctions, int row)
    {
        var result = Vector3.Zero;
        for (int i = 0; i < nodes.Count; i++)
            result += shapeFunctions[row, i] * nodes[i].Location;
        return result;
    }

    /// <summary>
    /// The nodes whose basis functions are nonzero on span (spanU, spanV), in the order of the shape
    /// functions' columns, from a control mesh laid out u-major (index = u * CountV + v).
    /// </summary>
    public static List<Node> NonzeroNodes(ControlMesh controlMesh, KnotVector knotsU, KnotVector knotsV, int spanU, int spanV)
    {
        int countV = knotsV.Count - knotsV.Degree - 1;
        var nodes = new List<Node>((knotsU.Degree + 1) * (knotsV.Degree + 1));
        for (int u = spanU - knotsU.Degree; u <= spanU; u++)
        {
            for (int v = spanV - knotsV.Degree; v <= spanV; v++)
                nodes.Add(controlMesh[u * countV + v]);
        }
        return nodes;
    }
}
