// Stand-in for the NumLibABC unit: real polynomial arithmetic, and the Matrix type that Program names.
using System;
using System.Linq;

namespace NumLibABC
{
    /// <summary>Polynomial with real coefficients, lowest power first.</summary>
    public class Polynom
    {
        readonly double[] a;

        public Polynom(params double[] a)
        {
            this.a = a.Length == 0 ? new double[] { 0 } : (double[])a.Clone();
        }

        double At(int i) => i < a.Length ? a[i] : 0;

        public static Polynom operator +(Polynom p, Polynom q) =>
            new Polynom(Enumerable.Range(0, Math.Max(p.a.Length, q.a.Length)).Select(i => p.At(i) + q.At(i)).ToArray());

        public static Polynom operator -(Polynom p, Polynom q) => p + (-1.0) * q;

        public static Polynom operator *(Polynom p, Polynom q)
        {
            var r = new double[p.a.Length + q.a.Length - 1];
            for (int i = 0; i < p.a.Length; i++)
                for (int j = 0; j < q.a.Length; j++)
                    r[i + j] += p.a[i] * q.a[j];
            return new Polynom(r);
        }

        public static Polynom operator *(double c, Polynom p) => new Polynom(p.a.Select(x => c * x).ToArray());
        public static Polynom operator /(Polynom p, double c) => new Polynom(p.a.Select(x => x / c).ToArray());

        /// <summary>Antiderivative with constant 0.</summary>
        public Polynom PInt() => new Polynom(new double[] { 0 }.Concat(a.Select((x, i) => x / (i + 1))).ToArray());

        public double Value(double x) => a.Reverse().Aggregate(0.0, (s, c) => s * x + c);
    }

    /// <summary>
    /// This Matrix has no members at all, so it only lets the name resolve.
    /// </summary>
    public class Matrix { }
}
