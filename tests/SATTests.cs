/*
 * Calls SAT in-process. Generate3SAT reads its answers from Console input, writes the SAT files
 * and fills QuadraticSystem.Values with one term for each SAT3 line. LoadSatFile reads SAT.txt
 * back into a private static field, which the test reads by reflection. DumpSolutions writes
 * All_Solutions.txt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LinearSystemSolver;
using QudraticSolver;
using SimpleSolver;
using Xunit;

namespace SolverTests
{
    public class SATTests
    {
        [Fact]
        public void QuadraticTermsKeepTheSATNumbersAndSATFileReadsBack()
        {
            using Scratch scratch = new Scratch();
            // These collections are static and keep entries from earlier tests, so they are
            // emptied before the counts are compared.
            LS.ReverseMapping.Clear();
            QuadraticSystem.Values.Clear();
            QuadraticSystem.linear.Clear();
            // So many clauses over 3 variables hold an all-negative one; without one
            // GenerateNew3SAT waits for a key.
            Console.SetIn(new StringReader("100\n3\n"));
            SAT.Generate3SAT();

            int[][] sat3 = scratch.Clauses("SAT3.txt");
            Assert.Equal(sat3.Length, QuadraticSystem.Values.Count);
            for (int i = 0; i < sat3.Length; i++)
            {
                // Term i is keyed only by the absolute value of the second literal in its first
                // equation and of the third literal in its second equation.
                Assert.Equal(Math.Abs(sat3[i][1]), QuadraticSystem.Values[i].FirstLinearEquation.Keys.Single());
                Assert.Equal(Math.Abs(sat3[i][2]), QuadraticSystem.Values[i].SecondLinearEquation.Keys.Single());
            }

            SAT.LoadSatFile();
            // The field is private and static, so reflection reads it with a null instance.
            var system = (IList<List<int>>)typeof(SAT).GetField("system", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal(scratch.Lines("SAT.txt"), system.Select(clause => string.Join(" ", clause)));
        }

        [Fact]
        public void DumpSolutionsWritesTheGivenSolutionsUnderTheirHeading()
        {
            using Scratch scratch = new Scratch();
            SAT.DumpSolutions(new Dictionary<int, int> { { 3, 1 }, { 5, 0 } });
            // Both headings come first, then one line per solution holding the variable and its
            // value separated by a space.
            Assert.Equal(new[] { "Singular variables :", "Non Singular variables :", "3 1", "5 0" }, scratch.Lines("All_Solutions.txt"));
        }
    }
}
