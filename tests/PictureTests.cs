/*
 * Writes a BMP whose red channel is the pixel's column modulo 256, loads it through ZfromPic and
 * checks each mesh vertex's Z against the red under it.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using МКЭ_Холецкий;

[Collection("MainBody")]
public class PictureTests
{
    [Fact]
    public void ZfromPicReadsTheRedOfThePixelUnderEachVertex()
    {
        // A 2001 x 2001 24-bit BMP whose red is the column modulo 256.
        int w = 2001, stride = (w * 3 + 3) / 4 * 4;
        var bmp = new byte[54 + stride * w];
        using (var h = new BinaryWriter(new MemoryStream(bmp)))
        {
            h.Write((byte)'B'); h.Write((byte)'M'); h.Write(bmp.Length); h.Write(0); h.Write(54);
            h.Write(40); h.Write(w); h.Write(w); h.Write((short)1); h.Write((short)24);
        }
        for (int y = 0; y < w; y++)
            for (int x = 0; x < w; x++)
                bmp[54 + y * stride + x * 3 + 2] = (byte)x;
        string file = Path.Combine(Path.GetTempPath(), "zfrompic-test.bmp");
        File.WriteAllBytes(file, bmp);
        try { Program.ZfromPic(file); }
        finally { File.Delete(file); }

        foreach (var t in Program.TrArr.SelectMany(r => r))
            foreach (var P in new[] { t.P0, t.P1, t.P2 })
                Assert.Equal(((int)Math.Round(P.X * 1000 + 1000) % 256 - 90) / 1000.0, P.Z, 1e-12);
    }
}
