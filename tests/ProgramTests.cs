/*
 * Runs the SimpleSolver and QudraticSolver programs through Scratch.Run, which types the given
 * answers into them, and checks the verdict each program prints. For SimpleSolver it also checks
 * the SAT files written to the Share folder: the generated instance, its copy, the rewrite with
 * the all-negative clauses expanded, and a file with three lines per rewritten clause.
 */
using System;
using System.Linq;
using Xunit;

namespace SolverTests
{
    public class ProgramTests
    {
        [Fact]
        public void QudraticSolverPrintsAVerdict()
        {
            using Scratch scratch = new Scratch();
            // The answers are 3 and 2, and the pattern accepts either VALID or INVALID.
            Assert.Matches(" SYSTEM IS (IN)?VALID", scratch.Run("QudraticSolver", "3\n2\n"));
        }

        [Fact]
        public void SimpleSolverRewritesTheInstanceAndPrintsAVerdict()
        {
            using Scratch scratch = new Scratch();
            string output = scratch.Run("SimpleSolver", "5\n4\n");

            // The answers 5 and 4 give five clauses, each with three nonzero literals over
            // variables 1 to 4.
            int[][] sat = scratch.Clauses("SAT.txt");
            Assert.Equal(5, sat.Length);
            Assert.All(sat, clause => Assert.True(clause.Length == 3 && clause.All(l => l != 0 && Math.Abs(l) <= 4)));
            Assert.Equal(scratch.Lines("SAT.txt"), scratch.Lines("SAT1.txt"));

            // Each all-negative clause gives way to two clauses for every positive variable.
            int negative = sat.Count(clause => clause.All(l => l < 0));
            int positive = sat.SelectMany(clause => clause).Where(l => l > 0).Distinct().Count();
            int[][] sat2 = scratch.Clauses("SAT2.txt");
            // For example, five clauses with one all-negative clause over four positive variables
            // give 5 - 1 + 2 * 1 * 4 = 12 clauses.
            Assert.Equal(sat.Length - negative + 2 * negative * positive, sat2.Length);
            Assert.DoesNotContain(sat2, clause => clause.All(l => l < 0));
            Assert.Equal(3 * sat2.Length, scratch.Lines("SAT3.txt").Length);

            Assert.Matches(" SYSTEM IS (IN)?VALID", output);
        }
    }
}
