/*
 * Supplies f at each vertex from a formula and draws the computed solution. ZfromFunc writes
 * user_f into every corner's Z and widens the Z range. Draw3D_U builds the solution surface from
 * U0..U2 and, for triangles crossing the plane y = 0 or x = 0, draws the section line there, using
 * P_P to find where an edge meets the plane.
 */
using System;
using static PABCSystem.PABCSystem;
using static Graph3D.Graph3D;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Material = System.Windows.Media.Media3D.Material;
using TriangleT = Graph3D.TriangleT;

namespace МКЭ_Холецкий
{
    public partial class Program
    {
        public class user_function
        {
            /// <summary>
            /// заполнить z в массивах из точек User_f
            /// </summary>
            public static void ZfromFunc()
            {
                user_function user_function = new user_function();
                for (int ix = 0; ix < Program.TrArr.Count; ix++)
                    for (int i = 0; i < Program.TrArr[ix].Count; i++)
                    {
                        // Called for every corner of every triangle; a shared vertex is computed
                        // once per triangle but always gets the same value.
                        Program.TrArr[ix][i].P0.Z = user_function.User.user_f(user_function, Program.TrArr[ix][i].P0);
                        Program.TrArr[ix][i].P1.Z = user_function.User.user_f(user_function, Program.TrArr[ix][i].P1);
                        Program.TrArr[ix][i].P2.Z = user_function.User.user_f(user_function, Program.TrArr[ix][i].P2);

                        double min = Min(Program.TrArr[ix][i].P0.Z, Program.TrArr[ix][i].P1.Z, Program.TrArr[ix][i].P2.Z);
                        double max = Max(Program.TrArr[ix][i].P0.Z, Program.TrArr[ix][i].P1.Z, Program.TrArr[ix][i].P2.Z);

                        if (Program.Z_Ax_min > min) Z_Ax_min = min;
                        if (Program.Z_Ax_max < max) Z_Ax_max = max;
                    }
            }
            
            public class User
            {
                public user_function Owner;

                public User(user_function a)
                {
                    Owner = a;
                }

                /// <summary>
                /// user function - измените тело функции
                /// </summary>
                public static double user_f(user_function owner, Point3D P0)
                {
                    double x = P0.X / (Program.R);
                    double y = P0.Y / (Program.R);
                    return Sin(Math.PI * (x * x + y * y)) + 4 * Math.PI * Math.PI * x * x * Sin(Math.PI * (x * x + y * y)) - 4 * Math.PI * Cos(Math.PI * (x * x + y * y))
                           + 4 * Math.PI * Math.PI * y * y * Sin(Math.PI * (x * x + y * y));
                }
            }

            public user_function() { }
        }

        public class U_drawing
        {
            /// <summary>
            /// The first call builds the U surface and the section lines; later calls flip the
            /// surface triangles' visibility. The section lines are not stored in U_All, so they
            /// stay as they are.
            /// </summary>
            public static void Draw3D_U()
            {
                U_drawing drawing = new U_drawing();

                Point3D A1, B1, C1;
                Material m_U = DiffuseMaterial(ARGB(255, 255, 180, 255));

                Program.IsDraw = true;

                if (Program.U_All.Count == 0)
                {
                    for (int i_r = 0; i_r < Program.TrArr.Count; i_r++)
                    {
                        for (int i = 0; i < Program.TrArr[i_r].Count; i++)
                        {
                            A1 = Program.TrArr[i_r][i].U0;
                            B1 = Program.TrArr[i_r][i].U1;
                            C1 = Program.TrArr[i_r][i].U2;

                            TriangleT i_t = Triangle(A1, B1, C1, m_U);
                            Program.U_All.Add(i_t);
                            // If the triangle spans y = 0, its cut with the XZ plane is drawn in
                            // magenta.
                            if (Min(i_t.P1.Y, i_t.P2.Y, i_t.P3.Y) <= 0 && Max(i_t.P1.Y, i_t.P2.Y, i_t.P3.Y) >= 0)
                            {
                                Point3D i_1 = Draw3D_U_base.P_P(drawing, i_t.P1, i_t.P2, "XZ");
                                Point3D i_2 = Draw3D_U_base.P_P(drawing, i_t.P2, i_t.P3, "XZ");
                                Point3D i_3 = Draw3D_U_base.P_P(drawing, i_t.P3, i_t.P1, "XZ");

                                // An edge that misses the plane gives BadPoint, so the other two
                                // points form the cut. If none is bad, the plane passes through a
                                // corner and two edges return that same point: with P2 on the
                                // plane, i_1 and i_2 both equal P2, so i_2–i_3 is drawn.
                                if (i_1 == BadPoint)
                                    Polygon3D(Seq(i_2, i_3), 3, RGB(255, 0, 255));
                                else if (i_2 == BadPoint)
                                    Polygon3D(Seq(i_1, i_3), 3, RGB(255, 0, 255));
                                else if (i_3 == BadPoint)
                                    Polygon3D(Seq(i_1, i_2), 3, RGB(255, 0, 255));
                                else if (i_1 != i_2)
                                    Polygon3D(Seq(i_1, i_2), 3, RGB(255, 0, 255));
                                else
                                    Polygon3D(Seq(i_2, i_3), 3, RGB(255, 0, 255));
                            }

                            // Same cut for x = 0 (the YZ plane), drawn in cyan.
                            if (Min(i_t.P1.X, i_t.P2.X, i_t.P3.X) <= 0 && Max(i_t.P1.X, i_t.P2.X, i_t.P3.X) >= 0)
                            {
                                Point3D i_1 = Draw3D_U_base.P_P(drawing, i_t.P1, i_t.P2, "YZ");
                                Point3D i_2 = Draw3D_U_base.P_P(drawing, i_t.P2, i_t.P3, "YZ");
                                Point3D i_3 = Draw3D_U_base.P_P(drawing, i_t.P3, i_t.P1, "YZ");

                                if (i_1 == BadPoint)
                                    Polygon3D(Seq(i_2, i_3), 3, RGB(0, 255, 255));
                                else if (i_2 == BadPoint)
                                    Polygon3D(Seq(i_1, i_3), 3, RGB(0, 255, 255));
                                else if (i_3 == BadPoint)
                                    Polygon3D(Seq(i_1, i_2), 3, RGB(0, 255, 255));
                                else if (i_1 != i_2)
                                    Polygon3D(Seq(i_1, i_2), 3, RGB(0, 255, 255));
                                else
                                    Polygon3D(Seq(i_2, i_3), 3, RGB(0, 255, 255));
                            }
                        }
                    }

                }
                else foreach (TriangleT i in Program.U_All) i.Visible = !i.Visible;

                Program.IsDraw = false;
            }

            public class Draw3D_U_base
            {
                public U_drawing Owner;

                public Draw3D_U_base(U_drawing a)
                {
                    Owner = a;
                }

                /// <summary>
                /// Finds where segment P1→P2 meets the plane named by n; x is the fraction along
                /// the segment where that coordinate becomes 0. Example: P1.Y = −1 and P2.Y = 3
                /// give x = −1/−4 = 0.25.
                /// </summary>
                public static Point3D P_P(U_drawing a, Point3D P1, Point3D P2, string n)
                {
                    double x = 0;
                    if (n == "YZ" || n == "ZY") x = P1.X / (P1.X - P2.X);
                    if (n == "XZ" || n == "ZX") x = P1.Y / (P1.Y - P2.Y);
                    if (n == "XY" || n == "YX") x = P1.Z / (P1.Z - P2.Z);

                    // Outside 0..1 the crossing lies off the segment. Equal coordinates give
                    // ±Infinity or NaN (0/0), and all of these cases return BadPoint.
                    if (Abs(x) > 1 || x < 0 || Double.IsNaN(x))
                        return BadPoint;
                    else
                    {
                        return new Point3D((P2.X - P1.X) * x + P1.X, (P2.Y - P1.Y) * x + P1.Y, (P2.Z - P1.Z) * x + P1.Z);
                    }
                }
            }
        }
    }
}
