// Stand-in for the GraphABC unit: console output and no graphics window; Picture decodes files with StbImageSharp.
using System.IO;
using StbImageSharp;
using Color = System.Drawing.Color;

namespace GraphABC
{
    public static class GraphABC
    {
        public class GraphABCWindow
        {
            public void Minimize() { }
        }

        /// <summary>Output already goes to the console.</summary>
        public static void SetConsoleIO() { }
        public static GraphABCWindow Window() => new GraphABCWindow();
    }

    public class Picture
    {
        ImageResult image;

        public Picture(int w, int h)
        {
            image = new ImageResult { Width = w, Height = h, Data = new byte[w * h * 4] };
        }

        public int Width => image.Width;
        public int Height => image.Height;

        /// <summary>Loads a PNG, BMP or JPEG file.</summary>
        public void Load(string file_name)
        {
            using (var s = File.OpenRead(file_name))
                image = ImageResult.FromStream(s, ColorComponents.RedGreenBlueAlpha);
        }

        /// <summary>Pixel at column x, row y, row 0 at the top.</summary>
        public Color GetPixel(int x, int y)
        {
            int i = (y * Width + x) * 4;
            return Color.FromArgb(image.Data[i + 3], image.Data[i], image.Data[i + 1], image.Data[i + 2]);
        }
    }
}

namespace GraphABC_implementation______
{
    public static class GraphABC_implementation______
    {
        public static void pn() { }
        public static void po() { }
    }
}

namespace GraphABCHelper_implementation______
{
    public static class GraphABCHelper_implementation______
    {
        public static void pm() { }
    }
}
