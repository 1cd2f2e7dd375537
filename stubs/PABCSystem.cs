// Stand-in for the PABCSystem unit and its unit start/finish classes: only the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PABCSystem
{
    public static class PABCSystem
    {
        public static bool IsConsoleApplication;
        public static Dictionary<string, object> __CONFIG__ = new Dictionary<string, object>();

        /// <summary>The program's command line: the program first, then its arguments.</summary>
        public static string[] CommandLineArgs = Environment.GetCommandLineArgs();

        public static int ParamCount => CommandLineArgs.Length - 1;
        public static string ParamStr(int i) => CommandLineArgs[i];

        public static double Sqrt(double x) => Math.Sqrt(x);
        public static double Sqr(double x) => x * x;
        public static double Sin(double x) => Math.Sin(x);
        public static double Cos(double x) => Math.Cos(x);
        public static double Abs(double x) => Math.Abs(x);
        public static double Min(double a, double b, double c) => Math.Min(a, Math.Min(b, c));
        public static double Max(double a, double b, double c) => Math.Max(a, Math.Max(b, c));

        /// <summary>Writes the arguments separated by spaces, then a newline; numbers with a decimal point.</summary>
        public static void Println(params object[] args) =>
            Console.WriteLine(string.Join(" ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))));

        public static void Swap<T>(ref T a, ref T b) => (a, b) = (b, a);
        public static T[] ArrFill<T>(int n, T x) => Enumerable.Repeat(x, n).ToArray();
        public static T[] Seq<T>(params T[] a) => a;
    }
}

namespace PABCSystem_implementation______
{
    public static class PABCSystem_implementation______
    {
        /// <summary>Rounds to the nearest integer, halves away from zero.</summary>
        public static int Round(double x) => (int)Math.Round(x, MidpointRounding.AwayFromZero);
        public static bool IsOdd(int i) => i % 2 != 0;
        public static void ph() { }
        public static void pi() { }
    }
}

namespace PABCExtensions_implementation______
{
    public static class PABCExtensions_implementation______
    {
        public static void pk() { }
    }
}

namespace __RedirectIOMode_implementation______
{
    public static class __RedirectIOMode_implementation______
    {
        public static void pl() { }
    }
}
