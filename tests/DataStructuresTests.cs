/*
 * Tests the weighted graph and its A* search, the Matrix type, the Bezier road helpers that
 * Waypoint and CarControllerNonphysics use, and the Comparison tolerance. Graph() builds the
 * fixture that the first two tests share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataStructures;
using UnityEngine;
using Xunit;

public class DataStructuresTests
{
    // a -> b -> c costs 2, a -> c costs 3; b and c are paired both ways; d stands alone
    static WeightedGraph<string, int> Graph()
    {
        var graph = new WeightedGraph<string, int>();
        graph.Pair("a", "b", 1, 10);
        // The second weight and data give the reverse pair, so c to b has weight 5 and data 21,
        // while b to c keeps 1 and 20.
        graph.Pair("b", "c", 1, 20, 5, 21);
        graph.Pair("a", "c", 3, 30);
        graph.Add("d");
        return graph;
    }

    [Fact]
    public void GraphHoldsNodesAndPairsAndFindsAPath()
    {
        var graph = Graph();
        Assert.Equal(4, graph.Count);
        Assert.Equal(new[] { "a", "b", "c", "d" }, graph.OrderBy(x => x));
        Assert.Equal((3f, 30), graph.All("a", "c"));
        // With a zero heuristic only cost decides: a, b, c at 1 + 1 = 2 beats the direct a, c at
        // 3. Each entry carries the data of the pair leaving it, and the goal c gets the default
        // 0.
        Assert.Equal(new[] { ("a", 10), ("b", 20), ("c", 0) }, graph.AStarPath("a", "c", (x, y) => 0));
    }

    [Fact]
    public void PathsPairsAndTheirErrors()
    {
        var graph = Graph();
        Assert.Null(graph.AStarPath("c", "a", (x, y) => 0));
        Assert.Null(graph.AStarPath("a", "d", (x, y) => 0));
        Assert.Throws<ArgumentException>(() => graph.Weight("a", "d"));
        Assert.Throws<ArgumentException>(() => graph.Data("c", "a"));
        Assert.Equal((1f, 20), graph.All("b", "c"));
        Assert.Equal((5f, 21), graph.All("c", "b"));
    }

    [Fact]
    public void MatrixProductsAndTheirErrors()
    {
        // Read as the rows 1 2 and 3 4, m times (1, 2) gives (1 + 4, 3 + 8) = (5, 11).
        var m = new Matrix(2, 1, 2, 3, 4);
        Assert.Equal(new Vector2(5, 11), (Vector2)(m * new Vector2(1, 2)));
        // The conversion to Vector3Int rounds each coordinate: 1.2 goes to 1 and 2.8 to 3.
        Assert.Equal(new Vector3Int(1, 2, 3), (Vector3Int)(Matrix)new Vector3(1.2f, 2, 2.8f));
        Assert.Throws<ArgumentException>(() => m * new Vector3(1, 2, 3));
        Assert.Throws<ArgumentException>(() => new Matrix(2, 1, 2, 3, 4, 5, 6) * m);
        Assert.Throws<ArgumentException>(() => new Matrix(2, 1, 2, 3));
    }

    [Fact]
    public void BezierRoadsAndComparison()
    {
        var road = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, 0, 10 / 3f), new Vector3(0, 0, 20 / 3f), new Vector3(0, 0, 10) };
        Matrix product = Matrix.BezierProduct(road[0], road[1], road[2], road[3]);
        Game.Near(road[0], (Vector3)(product * Matrix.Bezier(0)));
        Game.Near(road[3], (Vector3)(product * Matrix.Bezier(1)));
        Assert.Equal(10, Matrix.PathLength(product), 3);
        Assert.Equal(10, Matrix.PathLength(Matrix.BezierProduct(new Vector2(0, 0), new Vector2(0, 10 / 3f), new Vector2(0, 20 / 3f), new Vector2(0, 10))), 3);
        Game.Near(Vector3.forward, Matrix.BezierTangent(road, 0.3f).normalized);

        // 1.009 counts as equal to 1 and 0.98 does not, so the tolerance lies between 0.009 and
        // 0.02; a 0.02 gap in one vector component also fails.
        Assert.True(Comparison.Equals(1f, 1.009f));
        Assert.False(Comparison.Equals(1f, 0.98f));
        Assert.False(Comparison.Equals(new Vector4(0, 0, 0, 0), new Vector4(0, 0, 0, 0.02f)));
    }
}
