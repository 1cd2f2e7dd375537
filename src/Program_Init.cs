/*
 * Sets up the library units once and gives the shared state its starting values; both must run
 * before MainBody.
 */
using System;
using System.Collections.Generic;
using static PABCSystem.PABCSystem;
using static Graph3D.Graph3D;
using TriangleT = Graph3D.TriangleT;
using SegmentsT = Graph3D.SegmentsT;
using TextT = Graph3D.TextT;

namespace МКЭ_Холецкий
{
    public partial class Program
    {
        public static void InitUnits()
        {
            // initialized keeps the calls below from running a second time.
            if (!initialized)
            {
                initialized = true;
                PABCSystem.PABCSystem.IsConsoleApplication = false;
                __CONFIG__.Add("locale", "ru");
                __CONFIG__.Add("full_locale", "ru-RU");

                PABCSystem_implementation______.PABCSystem_implementation______.ph();
                PABCExtensions_implementation______.PABCExtensions_implementation______.pk();
                __RedirectIOMode_implementation______.__RedirectIOMode_implementation______.pl();
                GraphABCHelper_implementation______.GraphABCHelper_implementation______.pm();
                GraphABC_implementation______.GraphABC_implementation______.pn();
                GraphWPFBase_implementation______.GraphWPFBase_implementation______.pq();
                Graph3D_implementation______.Graph3D_implementation______.ps();
            }
        }

        public static void InitGlobals()
        {
            R = 1;
            // Dividing by 25.0 keeps the result in floating point, since R / 25 with an int R
            // would be 0. dr = 0.04 gives 25 rings.
            dr = R / 25.0;

            r_dt_nt = new List<Tuple<double, int>>();

            // The axis range starts at −1..1 and only grows as data is read.
            Z_Ax_min = -1; Z_Ax_max = 1;

            IsDraw = false;

            m_GR = DiffuseMaterial(ARGB(10, 125, 125, 125));
            F_All = new List<TriangleT>();
            U_All = new List<TriangleT>();
            B_All = new List<TriangleT>();
            D_All = new List<SegmentsT>();
            N_All = new List<TextT>();
            // TrArr and r_dt_nt start empty, and Delone appends to them.
            TrArr = new List<List<TriDel>>();
        }
    }
}
