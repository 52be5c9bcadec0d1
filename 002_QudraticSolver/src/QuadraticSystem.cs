/*
 * Holds a system of products of two linear factors in static state and runs it through LS.
 * Generate(n, m) fills Values with random equations and flattens their factors into linear;
 * SolveQuadraticSystem rebuilds linear with one row per variable occurrence, numbers the
 * variables, hands the rows to LS and prints the CheckSubSpaces verdict. Values, linear and the
 * counts are shared by every method, so Generate or Add must come before solving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LinearSystemSolver;

namespace QudraticSolver
{
    public class QuadraticSystem
    {
        private static readonly string Share = @"C:\Devs\Output\SAT";
        // This is the list of equations that includes every quadratic equation in the form (a + b) (c + d)
        public static IList<QuadraticEquation> Values = new List<QuadraticEquation>();
        // Here will be placed the first stage of linear equations like : 
        // a + b 
        // c + d 
        public static IList<Dictionary<int, double>> linear = new List<Dictionary<int, double>>();
        // this stores how many variables there are
        private static int NumbVariables;
        // this is the number of equations
        private static int NumbEquations;

        private static Random rand = new Random();


        /// <summary>
        /// Appends the equation x_a * x_b with coefficient 1 in each factor, so Add(2, 5) stores
        /// {2:1} and {5:1}; linear and the counts are left untouched.
        /// </summary>
        public static void Add(int a, int b)
        {
            QuadraticEquation k = new QuadraticEquation()
            {
                FirstLinearEquation =new Dictionary<int,double>(){ { a,1} },
                SecondLinearEquation = new Dictionary<int, double> { { b, 1 } },
            };
            Values.Add(k);
        }

        /// <summary>
        /// Treats the rows already in linear as the system, so NumbEquations becomes a row count
        /// rather than a number of quadratic equations, and LS.b is sized to it before CopySystem.
        /// </summary>
        public static void Generate(int m)
        {
            NumbVariables = m;
            NumbEquations = linear.Count;
            LS.b = new double[NumbEquations];
            LS.CopySystem(linear,false);

        }

        public static void SolveLinearSystem()
        {
            LS.GaussElimination();
            LS.Solve();
        }

        public static void SolveQuadraticSystem()
        {
            // Runs first because mapQuadratic numbers only the keys in the linear list rebuilt
            // here.
            Substitute(); // remove identified variables and solutions
            mapQuadratic(); // map the left variables 
            LS.CopySystem(linear, true); // turn them in a double[][]
            LS.LinearSystem = LS.Transpose(); // transpose them

            LS.GaussElimination(); // solve the linear sytem
            CheckSubSpaces();

        }


        /// <summary>
        /// Vars is half the width of the first row; for each even i below it, a base is built from
        /// i and then i + 1, and columns j and j + 1 are tested after each build.
        /// </summary>
        private static void CheckSubSpaces()
        {
           int NumbVars = LS.LinearSystem.Count();
           if (NumbVars == 0) return;
           int Vars = LS.LinearSystem[0].Count()/2;
           bool HasSubSpace = false;
           LS.IsHLS = false;
            bool allSameSubSpace = true;
            for(int i=0;i<Vars;i+=2)
            {
                // Reset for each i; any failing check in either loop leaves it false, and one i
                // passing both loops is enough for HasSubSpace.
                allSameSubSpace = true;
                BuildSubSpace(i);
                for (int j = 0; j < Vars; j += 2)
                {
                    bool IsInSubSpace1 = LS.VectorisInSubspace(j);
                    bool IsInSubSpace2 = LS.VectorisInSubspace(j + 1);

                    if (!IsInSubSpace2 || !IsInSubSpace1)
                    {
                        allSameSubSpace = false;
                        break;
                    }
                       
                }
                BuildSubSpace(i+1);
                for (int j = 0; j < Vars; j++)
                {
                    bool IsInSubSpace1 = LS.VectorisInSubspace(j);
                    bool IsInSubSpace2 = LS.VectorisInSubspace(j + 1);

                    if (!IsInSubSpace2 || !IsInSubSpace1)
                    {
                        allSameSubSpace = false;
                        break;
                    }
                }
                if (allSameSubSpace) HasSubSpace = true;

            }

            if (HasSubSpace)
            {
                System.Console.WriteLine(" SYSTEM IS VALID");
                Console.ReadKey();
            }
            else
            {
                System.Console.WriteLine(" SYSTEM IS INVALID");
                Console.ReadKey();
            }
        }


        private static void BuildSubSpace(int i)
        {
            LS.BuildnewBase(i);
        }


        /// <summary>
        /// Numbers keys 0, 1, 2 in order of first appearance across linear; rows {4}, {1}, {4} give
        /// 4→0, 1→1. Clearing first drops indices from an earlier run.
        /// </summary>
        private static void mapQuadratic()
        {
            int k = 0;
            LS.mapping.Clear();
            foreach(var dic in linear)
            {
                foreach(var keys in dic.Keys)
                {
                    if(!LS.mapping.ContainsKey(keys))
                    { 
                        LS.mapping[keys]= k;
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// Walks each equation's first factor, then its second. A variable found in LS.Solutions
        /// contributes that stored dictionary; otherwise it becomes a one-term row, so factor {0:3,
        /// 1:4} yields {0:3} and {1:4}. A variable appears once per occurrence.
        /// </summary>
        private static void Substitute()
        {
            linear.Clear();
            foreach (var y in Values)
            {
                Dictionary<int, double> firstd = y.FirstLinearEquation;
                Dictionary<int, double> secondd = y.SecondLinearEquation;

                foreach (var key in firstd.Keys)
                {
                    if (LS.Solutions.ContainsKey(key))
                    {
                        linear.Add(LS.Solutions[key]);
                    }
                    else
                    {
                        Dictionary<int, double> d = new Dictionary<int, double>();
                        d.Add(key, firstd[key]);
                        linear.Add(d);
                    }
                }

                foreach (var key in secondd.Keys)
                {
                    if (LS.Solutions.ContainsKey(key))
                    {
                        linear.Add(LS.Solutions[key]);
                    }
                    else
                    {
                        Dictionary<int, double> d = new Dictionary<int, double>();
                        d.Add(key, secondd[key]);
                        linear.Add(d);
                    }
                }
            }

        }


        /// <summary>
        /// Each variable enters each factor with probability 2/3, since rand.Next(0, 3) yields 0, 1
        /// or 2 and only 0 skips it, with an integer coefficient from 0 to 99; a factor can end up
        /// empty.
        /// </summary>
        public static void Generate(int n,int m)
        {
            NumbVariables = n;
            NumbEquations = m;
            Values.Clear();
            linear.Clear();
            for (int i = 0; i < NumbEquations; i++)
            {
                QuadraticEquation z = new QuadraticEquation();
                for (int j = 0; j < NumbVariables; j++)
                {
                    int rando = rand.Next(0, 3);
                      if (rando >= 1)
                    {
                        int rand2 = rand.Next(0, 100);
                        z.FirstLinearEquation.Add(j, rand2);
                    }
                    rando = rand.Next(0, 3);
                    if (rando >= 1)
                    {
                        int rand2 = rand.Next(0, 100);
                        z.SecondLinearEquation.Add(j, rand2);
                    }
                       
                }
                Values.Add(z);
            }
            FromQuadraticToLinear();
           FromLinearToMatrix();

        }


        /// <summary>
        /// Equation e fills rows 2e and 2e + 1 with the dictionary objects held in Values; nothing
        /// is cleared here.
        /// </summary>
        public static void FromQuadraticToLinear()
        {
            foreach(var g in Values)
            {
                linear.Add(g.FirstLinearEquation);
                linear.Add(g.SecondLinearEquation);
            }
        }



        /// <summary>
        /// Makes 2 × NumbEquations zero-filled rows of NumbVariables columns and writes each
        /// coefficient at its variable index: {0:5, 2:7} with three variables gives [5, 0, 7].
        /// Every key must be below NumbVariables.
        /// </summary>
        public static double[][] FromLinearToMatrix()
        {
           double[][] d = new double[2 * NumbEquations][];
           
            int k = 0;
            foreach (var j in linear)
            {
                d[k] = new double[NumbVariables];
                for (int i = 0; i < NumbVariables; i++)
                {
                    d[k][i] = 0;
                }

                foreach(var f in j.Keys)
                {
                    d[k][f] = j[f];
                }
                k++;
            }
           return d;
        }

    }
}
