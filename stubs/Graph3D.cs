// Stand-in for the Graph3D renderer (and GraphWPFBase under it): it keeps the scene as objects and draws
// nothing. Its window's life, pu(), reads keys and mouse moves from standard input and prints the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using Key = System.Windows.Input.Key;

namespace Graph3D
{
    public abstract class Object3D
    {
        public bool Visible = true;

        public void Destroy() => Graph3D.Scene.Remove(this);
    }

    public class TriangleT : Object3D
    {
        public Point3D P1, P2, P3;
    }

    public class SegmentsT : Object3D { }

    public class TextT : Object3D { }

    public static class Graph3D
    {
        public class WindowType { public string Title = ""; }
        public class View3DType { public bool ShowGridLines; public string SubTitle; public CameraMode CameraMode; }
        /// <summary>
        /// The colour and position are ignored here, so no light is added, unlike the real unit,
        /// which lights the scene.
        /// </summary>
        public class LightsType { public void AddPointLight(Color c, Point3D p) { } }
        public class ViewportType { public OrthographicCamera Camera; }

        public class CameraType
        {
            public Vector3D UpDirection, LookDirection;
            public Point3D Position;

            /// <summary>
            /// The body is empty, so the camera's vectors stay as they were, whereas the real
            /// camera turns about the axis.
            /// </summary>
            public void Rotate(Vector3D axis, double angle) { }
        }

        internal static readonly HashSet<Object3D> Scene = new HashSet<Object3D>();

        public static WindowType Window = new WindowType();
        public static View3DType View3D = new View3DType();
        public static LightsType Lights = new LightsType();
        public static CameraType Camera = new CameraType();
        public static ViewportType hvp = new ViewportType();

        /// <summary>A point that no segment crossing can give.</summary>
        public static readonly Point3D BadPoint = new Point3D(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity);

        public static Action<Key> OnKeyDown;
        public static event Action<double, double, int> OnMouseMove;

        static T Add<T>(T o) where T : Object3D
        {
            Scene.Add(o);
            return o;
        }

        /// <summary>
        /// These builders ignore the material, points, width, colour and text: only Triangle keeps
        /// its corners, and the rest add bare objects for counting.
        /// </summary>
        public static TriangleT Triangle(Point3D p1, Point3D p2, Point3D p3, Material m) => Add(new TriangleT { P1 = p1, P2 = p2, P3 = p3 });
        public static SegmentsT Polygon3D(IEnumerable<Point3D> points, double width, Color c) => Add(new SegmentsT());
        public static SegmentsT Polyline3D(IEnumerable<Point3D> points, double width, Color c) => Add(new SegmentsT());
        public static TextT Text3D(Point3D p, string text, double height, string font, Color c) => Add(new TextT());

        public static Point3D P3D(double x, double y, double z) => new Point3D(x, y, z);
        public static Vector3D V3D(double x, double y, double z) => new Vector3D(x, y, z);
        public static Color ARGB(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public static Color RGB(byte r, byte g, byte b) => ARGB(255, r, g, b);
        public static Color GrayColor(byte c) => RGB(c, c, c);
        /// <summary>
        /// The colour is ignored, and every call gives the same kind of empty Material.
        /// </summary>
        public static Material DiffuseMaterial(Color c) => new Material();
        public static Material RainbowMaterial() => new Material();

        /// <summary>
        /// The action runs at once on the calling thread; the real unit runs it on its window's
        /// thread.
        /// </summary>
        public static void Redraw(Action p) => p();
        public static void Invoke(Action p) => p();

        static string Count<T>() where T : Object3D =>
            $"{Scene.OfType<T>().Count()} ({Scene.OfType<T>().Count(o => o.Visible)} visible)";

        /// <summary>
        /// The window's life: each line of standard input is a key (a letter) or "mouse X Y [button]";
        /// after each, the title and what the scene holds are printed. The end of the input closes the window.
        /// </summary>
        internal static void Run()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                int button = 0;
                if (w.Length == 1 && w[0].Length == 1 && char.IsAsciiLetter(w[0][0]))
                    OnKeyDown?.Invoke(Enum.Parse<Key>(w[0], true));
                else if ((w.Length == 3 || w.Length == 4) && w[0] == "mouse"
                    && double.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double x)
                    && double.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out double y)
                    && (w.Length == 3 || int.TryParse(w[3], out button)))
                    OnMouseMove?.Invoke(x, y, button);
                else
                {
                    Console.WriteLine($"\"{line}\" is neither a key (A to Z) nor \"mouse X Y [button]\"");
                    continue;
                }
                Console.WriteLine($"{Window.Title}: triangles {Count<TriangleT>()}, segments {Count<SegmentsT>()}, texts {Count<TextT>()}");
            }
        }
    }
}

namespace Graph3D_implementation______
{
    public static class Graph3D_implementation______
    {
        public static void ps() { }

        /// <summary>The real library waits here until its window is closed.</summary>
        public static void pu() => Graph3D.Graph3D.Run();
    }
}

namespace GraphWPFBase_implementation______
{
    public static class GraphWPFBase_implementation______
    {
        public static void pq() { }
        public static void pr() { }
    }
}
