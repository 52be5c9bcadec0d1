/*
 * Tests the static LS solver through its call sequences: Generate or CopySystem fills
 * LinearSystem, GaussElimination reduces it, and LSHasSolution, Solve, Transpose, BuildnewBase or
 * VectorisInSubspace read the result. LS keeps its state in static fields, so each test sets the
 * fields it relies on before eliminating. Tests that create a Scratch run in an empty temporary
 * folder, so LS.txt exists only if the test writes it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LinearSystemSolver;
using Xunit;

namespace SolverTests
{
    public class LSTests
    {
        // The program's own sequence. With no variables each equation reads 0 = its constant.
        [Fact]
        public void ConstantsFromLSFileDecideTheAnswer()
        {
            using Scratch scratch = new Scratch();
            // LS.txt goes into the Share folder, which must exist before the file is written.
            Directory.CreateDirectory(scratch.Share);
            File.WriteAllLines(Path.Combine(scratch.Share, "LS.txt"), new[] { "0", "5" });
            // IsHLS is static, so it is set here rather than left as an earlier test set it.
            LS.IsHLS = false;
            LS.Generate(0, 2);
            Assert.Equal(new[] { 0.0, 5.0 }, LS.LinearSystem.Select(row => row[0]));
            LS.GaussElimination();
            // The second row reads 0 = 5, so the system has no solution.
            Assert.False(LS.LSHasSolution());
        }

        [Fact]
        public void NoLSFileLeavesTheSystemHomogeneous()
        {
            using Scratch scratch = new Scratch();
            // The new Scratch folder has no LS.txt, so both constants stay 0 and each row reads 0
            // = 0.
            LS.IsHLS = false;
            LS.Generate(0, 2);
            LS.GaussElimination();
            Assert.True(LS.LSHasSolution());
        }

        // x2 = 1, x0 = 1, x0 + x2 = last: the first pivot is in row 1, the second in column 2.
        [Theory]
        [InlineData(2, true)]
        [InlineData(5, false)]
        public void EliminationFindsPivotsOffTheDiagonal(double last, bool hasSolution)
        {
            // Generate sizes the state for three variables and three equations before LinearSystem
            // is replaced by hand.
            LS.Generate(3, 3);
            LS.LinearSystem = new[] { new double[] { 0, 0, 1, 1 }, new double[] { 1, 0, 0, 1 }, new double[] { 1, 0, 1, last } };
            LS.GaussElimination();
            // With last = 2, x0 = 1 and x2 = 1 give 1 + 1 = 2, which is consistent. With last = 5
            // the third row reduces to 0 = 3, which has no solution.
            Assert.Equal(hasSolution, LS.LSHasSolution());
        }

        // 2 x0 + x1 + x2 = 0, x2 = 0: the second pivot is in column 2, and x0 = -0.5 x1.
        [Fact]
        public void SolveKeysEachRowByItsPivotColumn()
        {
            LS.CopySystem(new List<Dictionary<int, double>>
            {
                new Dictionary<int, double> { { 0, 2 }, { 1, 1 }, { 2, 1 } },
                new Dictionary<int, double> { { 2, 1 } },
            });
            // Each column is mapped to itself, so the keys of Solutions are the variable numbers.
            LS.ReverseMapping = new Dictionary<int, int> { { 0, 0 }, { 1, 1 }, { 2, 2 } };
            LS.GaussElimination();
            LS.Solve();
            Assert.Equal(new[] { 0, 2 }, LS.Solutions.Keys.OrderBy(key => key));
            Assert.All(LS.Solutions.Values.SelectMany(row => row.Values), value => Assert.True(double.IsFinite(value)));
            // After x2 = 0 is eliminated, the first row reads 2 x0 + x1 = 0, which gives x0 = -0.5
            // x1. x1 is free, so it has no key.
            Assert.Equal(new Dictionary<int, double> { { 1, -0.5 } }, LS.Solutions[0]);
        }

        [Fact]
        public void TransposeOfMoreVariablesThanEquations()
        {
            LS.CopySystem(new List<Dictionary<int, double>>
            {
                new Dictionary<int, double> { { 0, 1 }, { 1, 2 }, { 2, 3 } },
                new Dictionary<int, double> { { 0, 4 }, { 1, 5 }, { 2, 6 } },
            });
            double[][] transposed = LS.Transpose();
            // The two rows of three entries become three rows, and the third entry of each is 0.
            Assert.Equal(new[] { new double[] { 1, 4, 0 }, new double[] { 2, 5, 0 }, new double[] { 3, 6, 0 } }, transposed);
        }

        // Forms x0, x0, x1: the transposed system's pivot columns are 0 and 2.
        [Fact]
        public void MembershipTestKeepsThePivotColumnsOfTheBase()
        {
            LS.CopySystem(new List<Dictionary<int, double>>
            {
                new Dictionary<int, double> { { 0, 1 } },
                new Dictionary<int, double> { { 0, 1 } },
                new Dictionary<int, double> { { 1, 1 } },
            });
            // After transposing, each form is a column, so elimination finds that x0 and x1 are
            // independent and the second x0 is not.
            LS.LinearSystem = LS.Transpose();
            LS.GaussElimination();
            LS.BuildnewBase(0);
            // Form 1 is x0 again, which lies in the span built from form 0.
            Assert.True(LS.VectorisInSubspace(1));
            LS.BuildnewBase(1);
            Assert.Equal(new[] { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 } }, LS.Base);
        }
    }
}
