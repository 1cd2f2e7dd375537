using System;
using System.Collections.Generic;

namespace Cholesky
{
    /// <summary>
    /// Symmetric positive definite matrix kept "zipped": each row only from its first non-zero column
    /// to the diagonal (its profile), which is all a Cholesky factorisation fills.
    /// </summary>
    public class M_Zip
    {
        // Row i holds columns First[i] .. i of the lower half.
        List<int> First = new List<int>();
        List<List<double>> Rows = new List<List<double>>();
        public List<double> X_vec = new List<double>();

        /// <summary>
        /// Adds value to entry (i, j). The matrix is symmetric, so (j, i) with j above the diagonal
        /// is the same entry and only the lower half is kept.
        /// </summary>
        public void Add_U(double value, int i, int j)
        {
            if (j > i) return;
            while (Rows.Count <= i)
            {
                First.Add(Rows.Count);
                Rows.Add(new List<double> { 0 });
            }
            if (j < First[i])
            {
                Rows[i].InsertRange(0, new double[First[i] - j]);
                First[i] = j;
            }
            Rows[i][j - First[i]] += value;
        }

        /// <summary>
        /// Factors A = L·Lᵀ inside the profile, then solves L·y = b and Lᵀ·x = y; x goes to X_vec.
        /// </summary>
        public void Solve(double[] b)
        {
            int n = b.Length;
            while (Rows.Count < n) Add_U(0, Rows.Count, Rows.Count);

            for (int i = 0; i < n; i++)
                for (int j = First[i]; j <= i; j++)
                {
                    double s = Rows[i][j - First[i]];
                    for (int k = Math.Max(First[i], First[j]); k < j; k++)
                        s -= Rows[i][k - First[i]] * Rows[j][k - First[j]];
                    Rows[i][j - First[i]] = j < i ? s / Rows[j][j - First[j]] : Math.Sqrt(s);
                }

            double[] x = (double[])b.Clone();
            for (int i = 0; i < n; i++)
            {
                for (int k = First[i]; k < i; k++)
                    x[i] -= Rows[i][k - First[i]] * x[k];
                x[i] /= Rows[i][i - First[i]];
            }
            for (int i = n - 1; i >= 0; i--)
            {
                x[i] /= Rows[i][i - First[i]];
                for (int k = First[i]; k < i; k++)
                    x[k] -= Rows[i][k - First[i]] * x[i];
            }
            X_vec = new List<double>(x);
        }
    }
}
