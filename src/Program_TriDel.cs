using static Graph3D.Graph3D;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace МКЭ_Холецкий
{
    public partial class Program
    {
        /// <summary>
        /// Треугольник сетки: P - источник f, U - решение, D - разность в тех же вершинах.
        /// </summary>
        public class TriDel
        {
            public Point3D P0, P1, P2;
            public Point3D U0, U1, U2;
            public Point3D D0, D1, D2;
            public int N;

            /// <summary>
            /// outer: the edge lies on the outer ring of its strip (Delone sets it; nothing reads it).
            /// </summary>
            public TriDel(double x1, double y1, double x2, double y2, double x3, double y3, bool outer, int n)
            {
                P0 = U0 = D0 = new Point3D(x1, y1, 0);
                P1 = U1 = D1 = new Point3D(x2, y2, 0);
                P2 = U2 = D2 = new Point3D(x3, y3, 0);
                N = n;
            }
        }

        public class MouseHandler
        {
            /// <summary>
            /// Mouse move: shows the cursor's position in the window title.
            /// </summary>
            public void ShowPosition(double x, double y, int mousebutton)
            {
                Window.Title = "x = " + x + ", y = " + y;
            }
        }
    }
}
