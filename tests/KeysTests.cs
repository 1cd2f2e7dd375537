/*
 * Runs against the one MainBody run that the "MainBody" collection shares, and drives the key
 * handler MainBody registered with the window. The tests expect each drawing key to fill its list
 * and a second press to undo it: F, B and U keep their triangles and hide them, while D, N and T
 * empty their lists. They also expect B's triangles to carry basis values, keys to do nothing
 * while IsDraw is set, and a mouse line on standard input to reach the title. Because every test
 * reads and changes Program's static lists, each one sets the state it relies on first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using МКЭ_Холецкий;
using static Graph3D.Graph3D;
using Key = System.Windows.Input.Key;
using TriangleT = Graph3D.TriangleT;

[Collection("MainBody")]
public class KeysTests
{
    /// <summary>
    /// Counts for the built-in mesh that MainBody builds when no picture is given; B draws 3
    /// triangles per mesh triangle, one for each vertex's basis.
    /// </summary>
    const int Triangles = 4459, Vertices = 2309;

    // The handler that MainBody registered with the window.
    static void Press(Key k) => OnKeyDown(k);

    static int Visible(List<TriangleT> l) => l.Count(t => t.Visible);

    [Fact]
    public void EachKeyDrawsAndASecondPressUndoes()
    {
        // Another test in this collection may already have pressed B, so the list is emptied to
        // make the counts start from zero.
        Program.B_All.Clear();

        Press(Key.F);
        Assert.Equal(Triangles, Visible(Program.F_All));
        Press(Key.F);
        // A second F press keeps every triangle in the list and only hides it, so Count stays at
        // 4459 while none is visible.
        Assert.Equal((Triangles, 0), (Program.F_All.Count, Visible(Program.F_All)));

        Press(Key.B);
        Assert.Equal(3 * Triangles, Visible(Program.B_All));
        Press(Key.B);
        Assert.Equal((3 * Triangles, 0), (Program.B_All.Count, Visible(Program.B_All)));

        // U is expected to be shown already without a press, so here the first press hides and the
        // second shows again.
        Assert.Equal(Triangles, Visible(Program.U_All));
        Press(Key.U);
        Assert.Equal((Triangles, 0), (Program.U_All.Count, Visible(Program.U_All)));
        Press(Key.U);
        Assert.Equal(Triangles, Visible(Program.U_All));

        Press(Key.D);
        Assert.Equal(Triangles, Program.D_All.Count);
        Press(Key.D);
        // Unlike F, B and U, the second D press empties the list instead of hiding its triangles.
        Assert.Empty(Program.D_All);

        Press(Key.N);
        Assert.Equal(Triangles + Vertices, Program.N_All.Count);
        Press(Key.N);
        Assert.Empty(Program.N_All);

        Press(Key.T);
        // T fills the same N_All list, with 4 objects per triangle, so N must already have emptied
        // it.
        Assert.Equal(4 * Triangles, Program.N_All.Count);
        Press(Key.T);
        Assert.Empty(Program.N_All);

        Press(Key.Q);
        Assert.Equal("Рисунок сформирован", Window.Title);
    }

    [Fact]
    public void EachBasisIsOneAtItsVertexAndZeroAtTheOthers()
    {
        Program.B_All.Clear();
        Press(Key.B);
        int k = 0;
        // B_All is expected in TrArr's order, three entries per triangle, and k walks it in step;
        // basis number own must be 1 at its own corner and 0 at the other two.
        foreach (var t in Program.TrArr.SelectMany(r => r))
            for (int own = 0; own < 3; own++, k++)
            {
                var b = Program.B_All[k];
                Assert.True(Math.Abs(b.P1.Z - (own == 0 ? 1 : 0)) < 1e-9, $"triangle {t.N}, basis {own}");
                Assert.True(Math.Abs(b.P2.Z - (own == 1 ? 1 : 0)) < 1e-9, $"triangle {t.N}, basis {own}");
                Assert.True(Math.Abs(b.P3.Z - (own == 2 ? 1 : 0)) < 1e-9, $"triangle {t.N}, basis {own}");
            }
    }

    [Fact]
    public void AKeyWhileDrawingDrawsNothing()
    {
        int before = Program.D_All.Count;
        // IsDraw set to true stands for a drawing in progress; finally clears it so later tests
        // can still draw.
        Program.IsDraw = true;
        try { Press(Key.D); }
        finally { Program.IsDraw = false; }
        Assert.Equal(before, Program.D_All.Count);
    }

    [Fact]
    public void AMouseMoveShowsItsPositionInTheTitle()
    {
        // The window's life delivers standard input's lines to the handlers that MainBody registered.
        Console.SetIn(new StringReader("mouse 120 45\n"));
        // pu reads the single line, calls the mouse handler, and returns because the input then
        // ends.
        Graph3D_implementation______.Graph3D_implementation______.pu();
        Assert.Contains("120", Window.Title);
        Assert.Contains("45", Window.Title);
    }
}
