// Stand-ins for the WPF and HelixToolkit types that src/ names; WPF does not run here.
namespace System.Windows.Media.Media3D
{
    public struct Point3D
    {
        public double X, Y, Z;

        public Point3D(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }

        public static bool operator ==(Point3D a, Point3D b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3D a, Point3D b) => !(a == b);
        public override bool Equals(object o) => o is Point3D p && this == p;
        public override int GetHashCode() => (X, Y, Z).GetHashCode();
    }

    public struct Vector3D
    {
        public double X, Y, Z;

        public Vector3D(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }
    }

    public class Material { }

    public class OrthographicCamera { }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
    }

    public static class Colors
    {
        public static Color Black => new Color { A = 255 };
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Only the 26 letters, numbered from 0; in WPF, Key holds many more keys, and Key.A is 44.
    /// </summary>
    public enum Key { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
}

namespace HelixToolkit.Wpf
{
    public enum CameraMode { Inspect }
}
