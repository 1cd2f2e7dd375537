using System;
using System.Collections.Generic;
using System.Linq;
using Cholesky;
using Xunit;
using МКЭ_Холецкий;
using static Graph3D.Graph3D;
using Point3D = System.Windows.Media.Media3D.Point3D;

[Collection("MainBody")]
public class SolveTests
{
    const int Vertices = 2309;

    static IEnumerable<(Point3D P, Point3D U)> MeshVertices() =>
        Program.TrArr.SelectMany(r => r).SelectMany(t => new[] { (t.P0, t.U0), (t.P1, t.U1), (t.P2, t.U2) });

    [Fact]
    public void SolutionMatchesTheExactOneAtEveryVertex()
    {
        foreach (var (_, U) in MeshVertices())
        {
            double error = U.Z - Math.Sin(Math.PI * (U.X * U.X + U.Y * U.Y));
            Assert.InRange(error, -0.02, 0.02);
            // Next to the edge the load takes in the source at the boundary vertices as well.
            if (U.X * U.X + U.Y * U.Y > 0.81) Assert.InRange(error, -0.003, 0.003);
        }
    }

    [Fact]
    public void XYtoNNumbersEveryVertexOnce()
    {
        var byNumber = new Dictionary<int, Point3D>();
        foreach (var (P, _) in MeshVertices())
        {
            int n = Program.XYtoN(P);
            Assert.InRange(n, 0, Vertices - 1);
            if (byNumber.TryGetValue(n, out Point3D Q))
                Assert.True(Math.Abs(P.X - Q.X) < 1e-9 && Math.Abs(P.Y - Q.Y) < 1e-9, $"{n} is given to two vertices");
            else
                byNumber[n] = P;
        }
        Assert.Equal(Vertices, byNumber.Count);
        Assert.Equal(Vertices - 1, Program.XYtoN(P3D(0, 0, 0)));
    }

    [Fact]
    public void M_ZipSolvesThroughFillInOfItsProfile()
    {
        // Row 4 reaches column 0, so its zeros at columns 1 and 2 lie inside its profile and fill in.
        double[,] A =
        {
            { 4, 1, 0, 0, 1 },
            { 1, 4, 1, 0, 0 },
            { 0, 1, 4, 1, 0 },
            { 0, 0, 1, 4, 1 },
            { 1, 0, 0, 1, 4 },
        };
        double[] x = { 1, -2, 3, 0.5, 5 };
        var b = new double[5];
        var m = new M_Zip();
        for (int i = 0; i < 5; i++)
            for (int j = 0; j < 5; j++)
            {
                b[i] += A[i, j] * x[j];
                // Each entry comes in two parts, both halves with the same value, as the integrator adds them.
                if (A[i, j] != 0)
                {
                    m.Add_U(A[i, j] / 4, i, j);
                    m.Add_U(A[i, j] * 3 / 4, i, j);
                }
            }
        m.Solve(b);
        Assert.Equal(x.Length, m.X_vec.Count);
        for (int i = 0; i < 5; i++)
            Assert.Equal(x[i], m.X_vec[i], 1e-12);
    }
}
