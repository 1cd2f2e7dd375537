/*
 * Solves a finite-element problem on a disk and shows the result in 3D. Delone fills TrArr with
 * triangles ring by ring and fills r_dt_nt with each ring's angular step and first vertex number,
 * which XYtoN later uses to turn any vertex position back into its number. MainBody fills each
 * vertex Z with f (from an image or from user_f), lets triangle_integrator assemble u_arr and
 * b_arr, solves, and writes the solution into U0..U2 and f minus the solution into D0..D2. The
 * Draw3D_* methods build or toggle scene objects from TrArr, and _OnKeyDown maps keys to them,
 * with IsDraw blocking a second draw while one runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cholesky;
using NumLibABC;
using static PABCSystem.PABCSystem;
using static Graph3D.Graph3D;
using PABCImpl = PABCSystem_implementation______.PABCSystem_implementation______;
using Point3D = System.Windows.Media.Media3D.Point3D;
using Material = System.Windows.Media.Media3D.Material;
using OrthographicCamera = System.Windows.Media.Media3D.OrthographicCamera;
using Colors = System.Windows.Media.Colors;
using Key = System.Windows.Input.Key;
using Picture = GraphABC.Picture;
using TriangleT = Graph3D.TriangleT;
using SegmentsT = Graph3D.SegmentsT;
using TextT = Graph3D.TextT;

namespace МКЭ_Холецкий
{
    public partial class Program
    {
        /// <summary>
        /// R is the disk radius and dr the radial spacing between rings; InitGlobals sets them to 1
        /// and 0.04, which gives 25 rings around the centre.
        /// </summary>
        public static int R;
        public static double dr;

        /// <summary>
        /// One entry per ring, from the outermost inward: Item1 is the angular step between the
        /// ring's vertices and Item2 the number of its first vertex. The extra last entry stands
        /// for the centre.
        /// </summary>
        public static List<Tuple<double, int>> r_dt_nt;
        /// <summary>
        /// Right-hand side, one slot per unknown vertex; MainBody sizes it after the outer ring has
        /// been subtracted.
        /// </summary>
        public static double[] b_arr;
        public static M_Zip u_arr;
        public static Matrix u_arr_;
        /// <summary>
        /// Holds the total vertex count from Delone at first, then the number of unknowns, which is
        /// all vertices minus the outer ring.
        /// </summary>
        public static int Nsum;

        /// <summary>
        /// True while a Draw3D_* method runs; _OnKeyDown ignores keys during that time.
        /// </summary>
        public static bool IsDraw;
        public static Material m_GR;

        /// <summary>
        /// Scene objects are kept so that a later key press can toggle or remove them instead of
        /// building them again.
        /// </summary>
        public static List<TriangleT> F_All;
        public static List<TriangleT> U_All;
        public static List<TriangleT> B_All;
        public static List<SegmentsT> D_All;
        public static List<TextT> N_All;

        /// <summary>
        /// TrArr[k] holds the triangles of the band between ring k (counted from outside) and the
        /// next ring inward, or the centre for the last band.
        /// </summary>
        public static List<List<TriDel>> TrArr;

        public static double a0_, a1_, a2_;
        public static double b0_, b1_, b2_;
        public static double c0_, c1_, c2_;
        public static double d0_, d1_, d2_;
        public static TriDel T0_;

        /// <summary>
        /// ZfromPic multiplies coordinates by scaleXY to get pixel positions and divides colour
        /// values by scaleZ.
        /// </summary>
        public const int scaleZ = 1000;
        public const int scaleXY = 1000;

        /// <summary>
        /// Z range of all data drawn so far; Draw3D_Ax uses it for the length of the Z axis.
        /// </summary>
        public static double Z_Ax_min, Z_Ax_max;
        /// <summary>
        /// Guards InitUnits so that its setup runs only once.
        /// </summary>
        public static bool initialized;

        [STAThread]
        public static void Main()
        {
            InitUnits();
            InitGlobals();
            MainBody();

            // These calls go to the same library units that InitUnits sets up, in the reverse
            // order.
            Graph3D_implementation______.Graph3D_implementation______.pu();
            GraphWPFBase_implementation______.GraphWPFBase_implementation______.pr();
            GraphABC_implementation______.GraphABC_implementation______.po();
            PABCSystem_implementation______.PABCSystem_implementation______.pi();
        }
        //***
        public static double d_ab(double xa, double ya, double xb, double yb)
        {
        	// Plain Euclidean distance in the plane; Delone compares two of these distances to
        	// pick the shorter diagonal of each quad.
        	return Sqrt(Sqr(xa - xb) + Sqr(ya - yb));
        }

        /// <summary>
        /// Returns the vertex number of a mesh point by inverting Delone's layout: the radius picks
        /// the ring, the angle picks the position on that ring, and the ring's first number is
        /// added. The result is only exact for points that are Delone vertices.
        /// </summary>
        public static int XYtoN(Point3D P)
        {
            double r = Sqrt(P.X * P.X + P.Y * P.Y);
            // Ring index counted from outside: 0 is radius R and round(R/dr) is the centre. For
            // R=1 and dr=0.04, a point at radius 0.72 gives i_r = 7.
            int i_r = PABCImpl.Round((R - r) / dr);
            // Delone turns odd ring numbers i = R/dr − i_r by half a step, and the same shift is
            // removed here. Example: i_r = 0 gives i = 25, which is odd, so down is half a step.
            double down = !PABCImpl.IsOdd(PABCImpl.Round(R / dr - i_r)) ? 0 : r_dt_nt[i_r].Item1 / 2;
            // The extra tenth of a step keeps a vertex at angle 0 (after the shift) from coming
            // out a hair negative. Otherwise it would wrap by 2π and round to the ring's vertex
            // count instead of to 0.
            double q = (Math.Atan2(P.Y, P.X) - down + r_dt_nt[i_r].Item1 / 10);
            if (q < 0)
                q = q + Math.PI * 2;
            int a = PABCImpl.Round(q / r_dt_nt[i_r].Item1);

            // For the centre, r = 0, i_r = 25 (even), down = 0, q = 2π/10 from the last entry, and
            // a = 0. The result is that entry's number, which is the highest vertex number.
            return a + r_dt_nt[i_r].Item2;
        }

        /// <summary>
        /// Builds the mesh as concentric rings from radius R down to dr, plus the centre, and joins
        /// each pair of neighbouring rings by a strip of triangles. It appends to r_dt_nt and
        /// TrArr, numbers the triangles in the order they are made, and returns the vertex count
        /// including the centre.
        /// </summary>
        public static int Delone(int R, double dr)
        {
            double x2_, x3_, x4_;
            double y2_, y3_, y4_;
            double x1_, y1_;

            // Vertex count of the current outer ring. It only drops, when the arc between vertices
            // falls under 3/4 of dr. For R=1, dr=0.04, 157 points stay until ring 18, where the
            // spacing 0.0288 is under 0.03 and the count resets to round(113.1) = 113.
            int dt = PABCImpl.Round(2 * Math.PI * R / dr);
            // The same count for the band's inner ring. It is tested with the inner radius, so it
            // changes one band earlier than dt.
            int dt_n = dt;
            int itr = -1;
            int sum = 0;
            int ind = 0;

            for (int i = PABCImpl.Round(R / dr); i >= 1; i--)
            {
                double ri = i * dr;
                double dti = 2 * Math.PI / dt;

                if (2 * Math.PI * ri / dt < dr / 4 * 3)
                {
                    dt = PABCImpl.Round(2 * Math.PI * ri / dr);
                    dti = 2 * Math.PI / dt;
                }

                
                // Odd rings start half a step round, so the vertices of neighbouring rings
                // alternate; XYtoN undoes this same shift.
                double q = (PABCImpl.IsOdd(i)) ? dti / 2 : 0;
                double ri1 = (i - 1) * dr;
                double dti1 = dti;

                if (2 * Math.PI * ri1 / dt_n < dr / 4 * 3)
                {
                    dt_n = PABCImpl.Round(2 * Math.PI * ri1 / dr);
                    dti1 = 2 * Math.PI / dt_n;
                }

                double q1 = (PABCImpl.IsOdd(i - 1)) ? dti1 / 2 : 0;

                // P1 and P2 are the first vertices on the outer and inner ring, and P3 and P4 are
                // their next neighbours. The underscore copies keep the start position for the
                // loop's end test.
                x1_ = ri * Cos(0 * dti + q);
                y1_ = ri * Sin(0 * dti + q);
                x2_ = ri1 * Cos(0 * dti1 + q1);
                y2_ = ri1 * Sin(0 * dti1 + q1);
                double b = dti;
                double c = dti1;

                x3_ = ri * Cos(1 * b + q);
                y3_ = ri * Sin(1 * b + q);

                // The last band (i = 1) has inner radius 0, so the inner ring collapses to the
                // origin. P2 and P4 then sit at the centre and the band becomes a fan.
                if (ri1 > (dr / 2))
                {
                    x4_ = ri1 * Cos(1 * c + q1);
                    y4_ = ri1 * Sin(1 * c + q1);
                }
                else 
                {
                    x4_ = 0;
                    y4_ = 0;

                    x2_ = 0;
                    y2_ = 0;

                    dti1 = dti;
                }

                double x1 = x1_;
                double x2 = x2_;
                double x3 = x3_;
                double x4 = x4_;
                double y1 = y1_;
                double y2 = y2_;
                double y3 = y3_;
                double y4 = y4_;

                // This entry is added before sum grows, so Item2 is the number of this ring's
                // first vertex.
                r_dt_nt.Add(Tuple.Create<double, int>(dti, sum)); // список dt начала ряда и номер первой вершины
                sum += dt;
                itr++;
                TrArr.Add(new List<TriDel>());
                // Walks round the band; each pass closes one triangle and advances either the
                // inner or the outer front. The inner front advances when P1–P4 is shorter than
                // P2–P3, and never at the centre. The walk stops when both fronts are back at
                // their starting vertices within dr/100; as a do-while, it still runs the first
                // pass although the fronts start there.
                do
                {
                    if (d_ab(x1, y1, x4, y4) < d_ab(x2, y2, x3, y3) && ri1 > (dr / 2))
                    {
                        // Triangle on the inner side, P4, P1, P2; afterwards P4 becomes the new
                        // P2.
                        TrArr[itr].Add(new TriDel(x4, y4, x1, y1, x2, y2, false, ind));
                        ind++;
                        x2 = x4;
                        y2 = y4;

                        c = c + dti1;

                        x4 = ri1 * Cos(c + q1);
                        y4 = ri1 * Sin(c + q1);
                    }
                    else
                    {
                        // Triangle on the outer side, P3, P2, P1; afterwards P3 becomes the new
                        // P1.
                        TrArr[itr].Add(new TriDel(x3, y3, x2, y2, x1, y1, true, ind));
                        ind++;

                        x1 = x3;
                        y1 = y3;

                        b = b + dti;

                        x3 = ri * Cos(b + q);
                        y3 = ri * Sin(b + q);
                    }
                }
                while (((Math.Abs(x1_ - x1) < dr / 100) && (Math.Abs(y1_ - y1) < dr / 100) && (Math.Abs(x2_ - x2) < dr / 100) && (Math.Abs(y2_ - y2) < dr / 100)) == false);
            }
           
            // Entry for the centre: a step of 2π makes XYtoN round any angle to 0, and the number
            // sum is one past the innermost ring.
            r_dt_nt.Add(Tuple.Create<double, int>(2 * Math.PI, sum)); // последний ряд r - dt - N
            // Vertex numbers run from 0 to sum, so the count is sum + 1.
            return sum + 1;
        }

        /// <summary>
        /// Sets every vertex Z from the red channel of an image as (red − 90) / scaleZ, so red 190
        /// gives 0.1. A vertex shared by several triangles gets the same value, because the value
        /// depends only on position. The Z range only widens here.
        /// </summary>
        public static void ZfromPic(string file_name)
        {
            Picture P = new Picture(1, 1);
            P.Load(file_name);
            Println(P.Width, P.Height);
            for (int ix = 0; ix < TrArr.Count; ix++)
                for (int i = 0; i < TrArr[ix].Count; i++)
                {
                    // Maps x,y in [-1,1] to pixel coordinates with a scale and an offset of scaleXY,
                    // so the image must be at least 2001 pixels on each side.
                    TrArr[ix][i].P0.Z = (P.GetPixel(PABCImpl.Round(TrArr[ix][i].P0.X * scaleXY) + scaleXY, PABCImpl.Round(TrArr[ix][i].P0.Y * scaleXY) + scaleXY).R - 90.0) / scaleZ;
                    TrArr[ix][i].P1.Z = (P.GetPixel(PABCImpl.Round(TrArr[ix][i].P1.X * scaleXY) + scaleXY, PABCImpl.Round(TrArr[ix][i].P1.Y * scaleXY) + scaleXY).R - 90.0) / scaleZ;
                    TrArr[ix][i].P2.Z = (P.GetPixel(PABCImpl.Round(TrArr[ix][i].P2.X * scaleXY) + scaleXY, PABCImpl.Round(TrArr[ix][i].P2.Y * scaleXY) + scaleXY).R - 90.0) / scaleZ;

                    double min = Min(TrArr[ix][i].P0.Z, TrArr[ix][i].P1.Z, TrArr[ix][i].P2.Z);
                    double max = Max(TrArr[ix][i].P0.Z, TrArr[ix][i].P1.Z, TrArr[ix][i].P2.Z);

                    if (Z_Ax_min > min) Z_Ax_min = min;
                    if (Z_Ax_max < max) Z_Ax_max = max;
                }
        }

        
        /// <summary>
        /// Draws the three axes as chains of segments 0.01 long. X (red) and Y (green) run from
        /// −1.2 to 1.2, and Z (blue) from Z_Ax_min − 0.5 to Z_Ax_max + 0.5, so this must run after
        /// the Z values are set.
        /// </summary>
        public static void Draw3D_Ax()
        {
            double step = 0.01;
            for (int i = PABCImpl.Round((Z_Ax_min - 0.5) / step); i <= PABCImpl.Round((Z_Ax_max + 0.5) / step); i++)
            {
                Polyline3D(Seq(P3D(0,0,i * step), P3D(0,0,(i+1) * step)), 1, ARGB(200, 0, 0, 255));
            }
            for (int i = PABCImpl.Round(-1.2 / step); i <= PABCImpl.Round(1.2 / step); i++)
            {
                Polyline3D(Seq(P3D(i * step, 0, 0), P3D((i + 1) * step, 0, 0)), 1, ARGB(200, 255, 0, 0));
            }
            for (int i = PABCImpl.Round(-1.2 / step); i <= PABCImpl.Round(1.2 / step); i++)
            {
                Polyline3D(Seq(P3D(0, i * step, 0), P3D(0, (i + 1) * step, 0)), 1, ARGB(200, 0, 255, 0));
            }
        }

        /// <summary>
        /// The first call builds three triangles per mesh triangle, each lifted by one of its
        /// linear basis functions: yellow is 1 at P0, magenta 1 at P1 and cyan 1 at P2, each 0 at
        /// the other two corners. Later calls only flip their visibility.
        /// </summary>
        public static void Draw3D_B()
        {
            Point3D A1, B1, C1;
            Material mat_1 = DiffuseMaterial(ARGB(200, 255, 255, 0));
            Material mat_2 = DiffuseMaterial(ARGB(200, 255, 0, 255));
            Material mat_3 = DiffuseMaterial(ARGB(200, 0, 255, 255));
            IsDraw = true;

            double x1, y1, x2, y2, x3, y3, y4, x4, y5, y_s, x_s, x5;

            if (B_All.Count == 0)
            {
                for (int it = 0; it < TrArr.Count; it++)
                {
                    for (int i = 0; i < TrArr[it].Count; i++)
                    {
                        A1 = TrArr[it][i].P0;
                        B1 = TrArr[it][i].P1;
                        C1 = TrArr[it][i].P2;

                        // Same coefficients as in triangle_integrator. Z = (x1·X + x2·Y + x3) /
                        // y_s is 0 on the line through B1 and C1 and 1 at A1; the other two sets
                        // rotate the roles of the corners.
                        y_s = ((C1.X - B1.X) * (B1.Y - C1.Y) - (A1.X - B1.X) * (B1.Y - C1.Y) - (A1.Y - C1.Y) * (C1.X - B1.X));
                        x1 = (C1.Y - B1.Y);
                        x2 = (B1.X - C1.X);
                        x3 = ((C1.X - B1.X) * (B1.Y - C1.Y) + B1.X * (B1.Y - C1.Y) + C1.Y * (C1.X - B1.X));

                        x_s = ((A1.X - C1.X) * (C1.Y - A1.Y) - (B1.X - C1.X) * (C1.Y - A1.Y) - (B1.Y - A1.Y) * (A1.X - C1.X));
                        y1 = (A1.Y - C1.Y);
                        y2 = (C1.X - A1.X);
                        y3 = ((A1.X - C1.X) * (C1.Y - A1.Y) + C1.X * (C1.Y - A1.Y) + A1.Y * (A1.X - C1.X));

                        y5 = ((B1.X - A1.X) * (A1.Y - B1.Y) - (C1.X - A1.X) * (A1.Y - B1.Y) - (C1.Y - B1.Y) * (B1.X - A1.X));
                        y4 = (B1.Y - A1.Y);
                        x4 = (A1.X - B1.X);
                        x5 = ((B1.X - A1.X) * (A1.Y - B1.Y) + A1.X * (A1.Y - B1.Y) + B1.Y * (B1.X - A1.X));


                        // Point3D is a struct, so these writes to Z change only the local copies,
                        // not TrArr.
                        A1.Z = (x1 * A1.X + x2 * A1.Y + x3) / y_s;
                        B1.Z = (x1 * B1.X + x2 * B1.Y + x3) / y_s;
                        C1.Z = (x1 * C1.X + x2 * C1.Y + x3) / y_s;
                        B_All.Add(Triangle(A1, B1, C1, mat_1));

                        A1.Z = (y1 * A1.X + y2 * A1.Y + y3) / x_s;
                        B1.Z = (y1 * B1.X + y2 * B1.Y + y3) / x_s;
                        C1.Z = (y1 * C1.X + y2 * C1.Y + y3) / x_s;
                        B_All.Add(Triangle(A1, B1, C1, mat_2));

                        A1.Z = (y4 * A1.X + x4 * A1.Y + x5) / y5;
                        B1.Z = (y4 * B1.X + x4 * B1.Y + x5) / y5;
                        C1.Z = (y4 * C1.X + x4 * C1.Y + x5) / y5;
                        B_All.Add(Triangle(A1, B1, C1, mat_3));
                    }
                }
            }
            else foreach (TriangleT i in B_All) i.Visible = !i.Visible;

            IsDraw = false;
        }

        /// <summary>
        /// The first call draws the surface with Z = f at each vertex in rainbow material; later
        /// calls flip its visibility.
        /// </summary>
        public static void Draw3D_F()
        {
            Point3D A1, B1, C1;
            var m = RainbowMaterial();
            IsDraw = true;
            if (F_All.Count == 0)
            {
                for (int it = 0; it < TrArr.Count; it++)
                    for (int i = 0; i < TrArr[it].Count; i++)
                    {
                        A1 = TrArr[it][i].P0;
                        B1 = TrArr[it][i].P1;
                        C1 = TrArr[it][i].P2;

                        F_All.Add(Triangle(A1, B1, C1, m));
                    }
            }
            else foreach (TriangleT i in F_All) i.Visible = !i.Visible;

            IsDraw = false;
        }

        /// <summary>
        /// Draws the triangle outlines flat at Z = 0. Unlike B, F and U, the second call destroys
        /// the outlines and clears D_All, so a third call rebuilds them.
        /// </summary>
        public static void Draw3D_D()
        {
            IsDraw = true;
            if (D_All.Count == 0)
            {
                for (int it = 0; it < TrArr.Count; it++)
                    for (int i = 0; i < TrArr[it].Count; i++)
                    {
                        Point3D A1, B1, C1;
                        A1 = TrArr[it][i].P0;
                        A1.Z = 0;
                        B1 = TrArr[it][i].P1;
                        B1.Z = 0;
                        C1 = TrArr[it][i].P2;
                        C1.Z = 0;

                        D_All.Add(Polygon3D(Seq(A1, B1, C1), 1, ARGB(255, 0, 0, 255)));
                    }
            }
            else
            {
                foreach (SegmentsT i in D_All) i.Destroy();
                D_All.Clear();
            }
            IsDraw = false;
        }

        /// <summary>
        /// Labels each triangle's centroid with its number and each vertex with its XYtoN number.
        /// The second call removes all labels. N_All is shared with Draw3D_TN, so either key
        /// removes labels made by the other.
        /// </summary>
        public static void Draw3D_N()
        {
            IsDraw = true;
            // Flags indexed by vertex number, so a vertex shared by several triangles is labelled
            // only at its first triangle.
            bool[] fl = ArrFill<bool>(Nsum * Nsum, true);
            if (N_All.Count == 0)
            {
                for (int it = 0; it < TrArr.Count; it++)
                    for (int i = 0; i < TrArr[it].Count; i++)
                    {
                        Point3D A1, B1, C1;
                        A1 = TrArr[it][i].P0;
                        A1.Z = 0;
                        B1 = TrArr[it][i].P1;
                        B1.Z = 0;
                        C1 = TrArr[it][i].P2;
                        C1.Z = 0;
                        N_All.Add(Text3D(P3D((A1.X + B1.X + C1.X) / 3, (A1.Y + B1.Y + C1.Y) / 3, 0), TrArr[it][i].N.ToString(), dr / 4, "Arial", Colors.Black));
                        if (fl[XYtoN(A1)])
                        {
                            N_All.Add(Text3D(A1, XYtoN(A1).ToString(), dr / 4, "Arial", Colors.Black));
                            fl[XYtoN(A1)] = false;
                        }
                        if (fl[XYtoN(B1)])
                        {
                            N_All.Add(Text3D(B1, XYtoN(B1).ToString(), dr / 4, "Arial", Colors.Black));
                            fl[XYtoN(B1)] = false;
                        }
                        if (fl[XYtoN(C1)])
                        {
                            N_All.Add(Text3D(C1, XYtoN(C1).ToString(), dr / 4, "Arial", Colors.Black));
                            fl[XYtoN(C1)] = false;
                        }
                    }
            }
            else
            {
                foreach (TextT i in N_All) i.Destroy();
                N_All.Clear();
            }
            IsDraw = false;
        }

        /// <summary>
        /// Same labels as Draw3D_N but without flags, so a shared vertex is labelled once for each
        /// of its triangles.
        /// </summary>
        public static void Draw3D_TN()
        {
            IsDraw = true;
            if (N_All.Count == 0)
            {
                for (int it = 0; it < TrArr.Count; it++)
                    for (int i = 0; i < TrArr[it].Count; i++)
                    {
                        Point3D A1, B1, C1;
                        A1 = TrArr[it][i].P0;
                        A1.Z = 0;
                        B1 = TrArr[it][i].P1;
                        B1.Z = 0;
                        C1 = TrArr[it][i].P2;
                        C1.Z = 0;
                            N_All.Add(Text3D(P3D((A1.X + B1.X + C1.X) / 3, (A1.Y + B1.Y + C1.Y) / 3, 0), TrArr[it][i].N.ToString(), dr / 4, "Arial", Colors.Black));
                            N_All.Add(Text3D(A1, XYtoN(A1).ToString(), dr / 4, "Arial", Colors.Black));
                            N_All.Add(Text3D(B1, XYtoN(B1).ToString(), dr / 4, "Arial", Colors.Black));
                            N_All.Add(Text3D(C1, XYtoN(C1).ToString(), dr / 4, "Arial", Colors.Black));
                        
                    }
            }
            else
            {
                foreach (TextT i in N_All) i.Destroy();
                N_All.Clear();
            }
            IsDraw = false;
        }

        /// <summary>
        /// Line y = ar[0] + ar[1]·x through N0 and N1, as a polynomial in x: intercept first, then
        /// slope. It divides by N1.X − N0.X, so the two points need distinct X.
        /// </summary>
        public static Polynom Fx(Point3D N0, Point3D N1)
        {
            double[] ar = { N0.Y - (N1.Y - N0.Y) / (N1.X - N0.X) * N0.X, (N1.Y - N0.Y) / (N1.X - N0.X) };
        	return new Polynom(ar);
        }

        public static void SetCamOrt()
        {
            // MainBody runs this through Invoke.
            hvp.Camera = new OrthographicCamera();
        }

        /// <summary>
        /// B shows the bases, F the data f, D the triangulation, N and T the numbering, and U the
        /// solution. Keys are dropped while a drawing method runs.
        /// </summary>
        public static void _OnKeyDown(Key a)
        {
            if (IsDraw) return;
            Window.Title = "Формируем рисунок";
            switch (a)
            {
                case Key.B: Redraw(Draw3D_B); break;
                case Key.F: Redraw(Draw3D_F); break;
                case Key.D: Redraw(Draw3D_D); break;
                case Key.N: Redraw(Draw3D_N); break;
                case Key.T: Redraw(Draw3D_TN); break;
                case Key.U: Redraw(U_drawing.Draw3D_U); break;
            }
            Window.Title = "Рисунок сформирован";
        }

        public static void MainBody()
        {
            var mouse = new MouseHandler();
            GraphABC.GraphABC.SetConsoleIO();
            GraphABC.GraphABC.Window().Minimize();

            View3D.ShowGridLines = false;
            Lights.AddPointLight(GrayColor(55), P3D(50000, -50000, -100000));
            View3D.SubTitle = "F - F(x)\nU - U(x)\nD - триангуляция Делоне\nN - нумерация\nT - медленная тестовая нумерация\nB - базисы";

            // Delone must run before any XYtoN call, because XYtoN reads r_dt_nt.
            Nsum = Delone(R, dr);

            DateTime a;
            Println("dn", R / dr);
            Println("Nsum", Nsum, XYtoN(P3D(0, 0, 0)));
            Println("Вершины первого ряда:", r_dt_nt[1].Item2);
            Println("Размер матрицы:", Nsum - r_dt_nt[1].Item2);
            Println("Всего вершин:", Nsum);
            // Outer-ring vertices (numbers below r_dt_nt[1].Item2) are taken out of the system;
            // every other vertex number minus that count is its row. With 157 outer vertices,
            // vertex 157 becomes row 0.
            Nsum -= r_dt_nt[1].Item2;
            // b_arr starts null, and Array.Resize on null creates a new zero-filled array of that
            // size.
            Array.Resize(ref b_arr, Nsum);
            u_arr = new M_Zip();

            // With a command-line argument, f comes from that image file; otherwise it comes from
            // user_f.
            if (ParamCount > 0)
                ZfromPic(ParamStr(1));
            else
                user_function.ZfromFunc();

            a = DateTime.Now;
            Println("Start integrate");
            a = DateTime.Now;
            // Each triangle adds its share to u_arr and b_arr, and entries are summed, so the
            // order of triangles does not change the result.
            for (int ix = 0; ix < TrArr.Count; ix++)
                for (int i = 0; i < TrArr[ix].Count; i++)
                    triangle_integrator.integral_triangle(TrArr[ix][i]);

            Println("End integrate:", DateTime.Now - a); a = DateTime.Now;
            Println("Start solving");
            u_arr.Solve(b_arr);
            Println("End solving:", DateTime.Now - a);

            List<double> U = u_arr.X_vec;
            a = DateTime.Now;
            Println("Start equlaizing"); a = DateTime.Now;
            for (int ix = 0; ix < TrArr.Count; ix++)

                for (int i = 0; i < TrArr[ix].Count; i++)
                {
                    // Outer-ring vertices give a negative index, so the list throws and the catch
                    // leaves their Z as it was.
                    try { TrArr[ix][i].U0.Z = U[XYtoN(TrArr[ix][i].U0) - r_dt_nt[1].Item2]; } catch (Exception) { }
                    try { TrArr[ix][i].U1.Z = U[XYtoN(TrArr[ix][i].U1) - r_dt_nt[1].Item2]; } catch (Exception) { }
                    try { TrArr[ix][i].U2.Z = U[XYtoN(TrArr[ix][i].U2) - r_dt_nt[1].Item2]; } catch (Exception) { }


                    double min = Min(TrArr[ix][i].U0.Z, TrArr[ix][i].U1.Z, TrArr[ix][i].U2.Z);
                    double max = Max(TrArr[ix][i].U0.Z, TrArr[ix][i].U1.Z, TrArr[ix][i].U2.Z);

                    if (Z_Ax_min > min) Z_Ax_min = min;
                    if (Z_Ax_max < max) Z_Ax_max = max;

                    // D holds f minus the solution at each vertex.
                    TrArr[ix][i].D0.Z = TrArr[ix][i].P0.Z - TrArr[ix][i].U0.Z;
                    TrArr[ix][i].D1.Z = TrArr[ix][i].P1.Z - TrArr[ix][i].U1.Z;
                    TrArr[ix][i].D2.Z = TrArr[ix][i].P2.Z - TrArr[ix][i].U2.Z;
                }
            Println("End equlaizing:", DateTime.Now - a); a = DateTime.Now;

            Println("Start draw");
            // The key handler is attached only after solving, so drawing keys never act on
            // unsolved data.
            OnKeyDown = _OnKeyDown;
            Invoke(SetCamOrt);
            // The camera looks along (−1, −1, 0) from (5, 5, 0) with Z up.
            View3D.CameraMode = HelixToolkit.Wpf.CameraMode.Inspect;
            Camera.Rotate(V3D(0, 1, 0), -45);
            Camera.UpDirection = V3D(0, 0, 1);
            Camera.Position = P3D(5, 5, 0);
            Camera.LookDirection = V3D(-5, -5, 0);
            Window.Title = "Формируем рисунок";
            Redraw(Draw3D_Ax);
            Redraw(U_drawing.Draw3D_U);
            Window.Title = "Рисунок сформирован";
            
            Println("End draw:", DateTime.Now - a); a = DateTime.Now;
            OnMouseMove += mouse.ShowPosition;
            // The centre has the highest vertex number, so its value is the last unknown.
            Println("U(0,0,0) =", U.Last());

            Println("THE END.");
        }
    }
}
