/*
 * Assembles the finite-element system one triangle at a time. integral_triangle sorts the corners
 * by X, splits the triangle at the middle corner's X into a left and a right part bounded by
 * straight lines, and builds each corner's linear basis function. integrate_basis integrates the
 * product of two basis functions over both parts, adding the gradient product when asked. The
 * results go into u_arr at (row, column) and, weighted by f at the column vertex, into b_arr[row].
 */
using NumLibABC;
using static PABCSystem.PABCSystem;
using Point3D = System.Windows.Media.Media3D.Point3D;

namespace МКЭ_Холецкий
{
    partial class Program
    {
        /// <summary>
        /// Holds one triangle's corners sorted by X and the four boundary lines of its two halves,
        /// for integrate_basis to read.
        /// </summary>
        public class triangle_integrator
        {
            public TriDel T0;
            public Point3D KMin;
            public Point3D KMid;
            public Point3D KMax;
            public Polynom FxLU;
            public Polynom FxLD;
            public Polynom FxRU;
            public Polynom FxRD;

            /// <summary>
            /// Заполняет матрицу U и b
            /// </summary>
            public static void integral_triangle(TriDel T0)
            {
                triangle_integrator integral_Triangle = new triangle_integrator();
                integral_Triangle.T0 = T0;
                Point3D P0 = T0.P0;
                Point3D P1 = T0.P1;
                Point3D P2 = T0.P2;
                integral_Triangle.KMin = P0;
                integral_Triangle.KMid = P1;
                integral_Triangle.KMax = P2;
                // Three compare-and-swaps sort the corners by X ascending; the next two order
                // equal-X pairs by Y.
                if (integral_Triangle.KMin.X > integral_Triangle.KMid.X)
                    Swap(ref integral_Triangle.KMin, ref integral_Triangle.KMid);

                if (integral_Triangle.KMin.X > integral_Triangle.KMax.X)
                    Swap(ref integral_Triangle.KMin, ref integral_Triangle.KMax);

                if (integral_Triangle.KMid.X > integral_Triangle.KMax.X)
                    Swap(ref integral_Triangle.KMid, ref integral_Triangle.KMax);

                if (integral_Triangle.KMin.X == integral_Triangle.KMid.X && integral_Triangle.KMin.Y > integral_Triangle.KMid.Y)
                    Swap(ref integral_Triangle.KMin, ref integral_Triangle.KMid);

                if (integral_Triangle.KMid.X == integral_Triangle.KMax.X && integral_Triangle.KMid.Y > integral_Triangle.KMax.Y)
                    Swap(ref integral_Triangle.KMid, ref integral_Triangle.KMax);

                // Point on the long edge KMin–KMax at x = KMid.X. The vertical line through this
                // point and KMid cuts the triangle in two.
                Point3D P_to_Max = new Point3D(integral_Triangle.KMid.X, (integral_Triangle.KMax.Y - integral_Triangle.KMin.Y) / (integral_Triangle.KMax.X - integral_Triangle.KMin.X) * (integral_Triangle.KMid.X - integral_Triangle.KMin.X) + integral_Triangle.KMin.Y, 0);

                // LU is the upper and LD the lower boundary of the left half. If KMid lies above
                // the long edge, the two swap roles, and the right half is handled the same way
                // below.
                integral_Triangle.FxLU = Program.Fx(integral_Triangle.KMin, P_to_Max);
                integral_Triangle.FxLD = Program.Fx(integral_Triangle.KMin, integral_Triangle.KMid);

                if (integral_Triangle.KMid.Y > P_to_Max.Y) Swap(ref integral_Triangle.FxLU, ref integral_Triangle.FxLD);

                integral_Triangle.FxRU = Program.Fx(P_to_Max, integral_Triangle.KMax);
                integral_Triangle.FxRD = Program.Fx(integral_Triangle.KMid, integral_Triangle.KMax);

                if (integral_Triangle.KMid.Y > P_to_Max.Y) Swap(ref integral_Triangle.FxRU, ref integral_Triangle.FxRD);

                // Corner P0's basis function is (B1·x + B2·y + B3) / BA: 1 at P0 and 0 on edge
                // P1–P2. C does the same for P1 and D for P2. A denominator is 0 only for a
                // degenerate triangle.
                double BA = (P2.X - P1.X) * (P1.Y - P2.Y) - (P0.X - P1.X) * (P1.Y - P2.Y) - (P0.Y - P2.Y) * (P2.X - P1.X);
                double B1 = P2.Y - P1.Y;
                double B2 = P1.X - P2.X;
                double B3 = (P2.X - P1.X) * (P1.Y - P2.Y) + P1.X * (P1.Y - P2.Y) + P2.Y * (P2.X - P1.X);

                double CA = (P0.X - P2.X) * (P2.Y - P0.Y) - (P1.X - P2.X) * (P2.Y - P0.Y) - (P1.Y - P0.Y) * (P0.X - P2.X);
                double C1 = P0.Y - P2.Y;
                double C2 = P2.X - P0.X;
                double C3 = (P0.X - P2.X) * (P2.Y - P0.Y) + P2.X * (P2.Y - P0.Y) + P0.Y * (P0.X - P2.X);

                double DA = (P1.X - P0.X) * (P0.Y - P1.Y) - (P2.X - P0.X) * (P0.Y - P1.Y) - (P2.Y - P1.Y) * (P1.X - P0.X);
                double D1 = P1.Y - P0.Y;
                double D2 = P0.X - P1.X;
                double D3 = (P1.X - P0.X) * (P0.Y - P1.Y) + P0.X * (P0.Y - P1.Y) + P1.Y * (P1.X - P0.X);

                // Prints the triangle number and the three denominators when any of them is huge
                // or near zero.
                if (Abs(BA) > 1e10 || Abs(CA) > 1e10 || Abs(DA) > 1e10)
                {
                    Println(T0.N, ':', BA, CA, DA);
                }
                if (Abs(BA) < 1e-10 || Abs(CA) < 1e-10 || Abs(DA) < 1e-10)
                {
                    Println(T0.N, ':', BA, CA, DA);
                }

                // Matrix row of each corner; outer-ring corners come out negative and get no row
                // or column.
                int N0_ = XYtoN(P0) - r_dt_nt[1].Item2;
                int N1_ = XYtoN(P1) - r_dt_nt[1].Item2;
                int N2_ = XYtoN(P2) - r_dt_nt[1].Item2;

                // For a corner with row i and each corner j, u_arr(i, j) gets the integral of grad
                // φi·grad φj + φi·φj, only if j also has a row. b_arr[i] gets the integral of
                // φi·φj times f at j, even when j is on the outer ring.
                if (N0_ >= 0)
                {
                    u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, B1, B1, B2, B2, B3, B3, BA, BA, true), N0_, N0_);

                    b_arr[N0_] += basis_integrator.integrate_basis(integral_Triangle, B1, B1, B2, B2, B3, B3, BA, BA, false) * T0.P0.Z;
                }

                if (N0_ >= 0)
                {
                    if (N1_ >= 0) u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, B1, C1, B2, C2, B3, C3, BA, CA, true), N0_, N1_);

                    b_arr[N0_] += basis_integrator.integrate_basis(integral_Triangle, B1, C1, B2, C2, B3, C3, BA, CA, false) * T0.P1.Z;
                }

                if (N0_ >= 0)
                {
                    if (N2_ >= 0) u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, B1, D1, B2, D2, B3, D3, BA, DA, true), N0_, N2_);

                    b_arr[N0_] += basis_integrator.integrate_basis(integral_Triangle, B1, D1, B2, D2, B3, D3, BA, DA, false) * T0.P2.Z;
                }

                if (N1_ >= 0)
                {
                    if (N0_ >= 0) u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, C1, B1, C2, B2, C3, B3, CA, BA, true), N1_, N0_);

                    b_arr[N1_] += basis_integrator.integrate_basis(integral_Triangle, C1, B1, C2, B2, C3, B3, CA, BA, false) * T0.P0.Z;
                }

                if (N1_ >= 0)
                {
                    u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, C1, C1, C2, C2, C3, C3, CA, CA, true), N1_, N1_);

                    b_arr[N1_] += basis_integrator.integrate_basis(integral_Triangle, C1, C1, C2, C2, C3, C3, CA, CA, false) * T0.P1.Z;
                }

                if (N1_ >= 0)
                {
                    if (N2_ >= 0) u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, C1, D1, C2, D2, C3, D3, CA, DA, true), N1_, N2_);

                    b_arr[N1_] += basis_integrator.integrate_basis(integral_Triangle, C1, D1, C2, D2, C3, D3, CA, DA, false) * T0.P2.Z;
                }

                if (N2_ >= 0)
                {
                    if (N0_ >= 0) u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, D1, B1, D2, B2, D3, B3, DA, BA, true), N2_, N0_);

                    b_arr[N2_] += basis_integrator.integrate_basis(integral_Triangle, D1, B1, D2, B2, D3, B3, DA, BA, false) * T0.P0.Z;
                }

                if (N2_ >= 0)
                {
                    if (N1_ >= 0) u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, D1, C1, D2, C2, D3, C3, DA, CA, true), N2_, N1_);

                    b_arr[N2_] += basis_integrator.integrate_basis(integral_Triangle, D1, C1, D2, C2, D3, C3, DA, CA, false) * T0.P1.Z;
                }

                if (N2_ >= 0)
                {
                    u_arr.Add_U(basis_integrator.integrate_basis(integral_Triangle, D1, D1, D2, D2, D3, D3, DA, DA, true), N2_, N2_);

                    b_arr[N2_] += basis_integrator.integrate_basis(integral_Triangle, D1, D1, D2, D2, D3, D3, DA, DA, false) * T0.P2.Z;
                }
            }

            public class basis_integrator
            {
                public triangle_integrator T0;

                public basis_integrator(triangle_integrator a)
                {
                    T0 = a;
                }

                /// <summary>
                /// Непосредственно интегрирует.
                /// </summary>
                public static double integrate_basis(triangle_integrator triangle, double ai, double aj, double bi, double bj, double ci, double cj, double di, double dj, bool diff)
                {
                    double res = 0;

                    Polynom fi, gi, a1;
                    double gradient_product;
                    Polynom a2;
                    double min_width;
                    int powd, powr;

                    // The product of the numerators as a polynomial in y is bi·bj·y² + fi(x)·y +
                    // gi(x)·a1(x).
                    fi = new Polynom(ci * bj + cj * bi, ai * bj + aj * bi);
                    gi = new Polynom(ci, ai);
                    a1 = new Polynom(cj, aj);
                    gradient_product = 0;

                    // The gradients are constant over the triangle, so their product is a single
                    // number.
                    if (diff) gradient_product = (ai * aj + bi * bj) / di / dj;

                    // A half narrower than dr/1000 is skipped, since for a vertical edge Fx would
                    // divide by zero.
                    min_width = Program.dr / 1000;
                    powd = 1;
                    powr = 1;

                    if (Abs(triangle.KMid.X - triangle.KMin.X) > min_width)
                    {
                        // Exact integral over y from the lower to the upper line: bi·bj/3·(U³ −
                        // D³) + fi/2·(U² − D²) + gi·a1·(U − D), divided by di·dj, plus the
                        // gradient term times the height U − D. powr and powd weight the two terms
                        // and are both 1.
                        a2 = powr * (bi * bj / 3 * (triangle.FxLU * triangle.FxLU * triangle.FxLU - triangle.FxLD * triangle.FxLD * triangle.FxLD) + fi / 2 * (triangle.FxLU * triangle.FxLU - triangle.FxLD * triangle.FxLD) + gi * a1 * (triangle.FxLU - triangle.FxLD)) / di / dj + powd * gradient_product * (triangle.FxLU - triangle.FxLD);
                        // PInt serves as the antiderivative in x, so the difference of its values
                        // at the half's two X ends gives the definite integral.
                        a2 = a2.PInt();
                        res += a2.Value(triangle.KMid.X) - a2.Value(triangle.KMin.X);
                    }

                    if (Abs(triangle.KMax.X - triangle.KMid.X) > min_width)
                    {
                        // Same integral for the right half, from KMid.X to KMax.X.
                        a2 = powr * (bi * bj / 3 * (triangle.FxRU * triangle.FxRU * triangle.FxRU - triangle.FxRD * triangle.FxRD * triangle.FxRD) + fi / 2 * (triangle.FxRU * triangle.FxRU - triangle.FxRD * triangle.FxRD) + gi * a1 * (triangle.FxRU - triangle.FxRD)) / di / dj + powd * gradient_product * (triangle.FxRU - triangle.FxRD);
                        a2 = a2.PInt();
                        res += a2.Value(triangle.KMax.X) - a2.Value(triangle.KMid.X);
                    }
                    return res;
                }
            }
        }
    }
}
