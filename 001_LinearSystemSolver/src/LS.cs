using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;

namespace LinearSystemSolver
{
    public class LS
    {
        private static readonly string Share = @"C:\Devs\Output\SAT";
        private static int NumbVariables;
        private static int NumbEquations;
        public static double[][] LinearSystem = new double[1][];
        public static double[][] BackLinearSystem = new double[1][];
        public static double[][] Base = new double[1][];

        public static double[] b = new double[0];
        private static IList<int> colIndexList = new List<int>();
        public static bool IsHLS = true;

        private static Random rand = new Random();

        public static IDictionary<int, int> mapping = new Dictionary<int, int>();
        public static IDictionary<int, int> ReverseMapping = new Dictionary<int, int>();


        /// <summary>
        /// Fills an m by n coefficient matrix with one extra trailing column for the constant term.
        /// Each coefficient is zero with chance 1 in 5, otherwise an integer from 0 to 99, so a
        /// nonzero draw can still yield 0.
        /// </summary>
        public static void Generate(int n, int m)
        {
            // We consider an Homogeneous Linear System
            NumbVariables = n;
            NumbEquations = m;

            LinearSystem = new double[NumbEquations][];
            b = new double[NumbEquations];
            //Initialize our Linear system
            for (int i = 0; i < NumbEquations; i++)
            {
                // The extra slot at index NumbVariables holds the constant of equation i; row
                // operations and swaps carry it along with the coefficients.
                LinearSystem[i] = new double[NumbVariables + 1];
                for (int j = 0; j < NumbVariables; j++)
                {
                    // 80% chance of getting a random value into our linear system
                    int rdn = rand.Next(0, 5);
                    if (rdn != 0)
                    {
                        double val = rand.Next(0, 100);
                        LinearSystem[i][j] = val;
                    }
                    else 
                        LinearSystem[i][j] = 0;
                }
            }
            // Runs before the constant column is written, so anything it puts into b is what lands
            // in the last column when IsHLS is false.
            LoadFile();

            // Constant Column
            for (int i = 0; i < NumbEquations; i++)
            {
                // With IsHLS false the constant comes from b, which LoadFile filled from LS.txt;
                // without that file b stays all zero and the system is homogeneous.
                if (!IsHLS)
                    LinearSystem[i][NumbVariables] = b[i];
                else
                    LinearSystem[i][NumbVariables] = 0;
            }
        }

        // Load the constants of the equations, one a line.
        public static void LoadFile()
        {
            string filePath = Path.Combine(Share, "LS.txt");

            if (!File.Exists(filePath))
                return;

            string[] lines = File.ReadAllLines(filePath);

            for (int i = 0; i < lines.Length && i < NumbEquations; i++)
                b[i] = double.Parse(lines[i]);
        }

        /**********************************************************/
        /* Functions to handle the structure of the loaded system */
        /**********************************************************/
        private static int GetNumVariables(IList<Dictionary<int, double>> linear)
        {
            // Counts distinct absolute column keys, so keys 3 and -3 count as one variable.
            List<int> temp = new List<int>();
            foreach (Dictionary<int, double> line in linear)
            {
                foreach (int col in line.Keys)
                {
                    int index = Math.Abs(col);
                    if (!temp.Contains(index))
                        temp.Add(index);
                }
            }
            return temp.Count;
        }
        private static int GetNumEquations(IList<Dictionary<int, double>> linear)
        {
            return linear.Count;
        }

        /// <summary>
        /// Builds a matrix with one column per pivot column recorded by the last elimination (a
        /// membership test keeps them), read from BackLinearSystem, plus a zero last column. Its first column is then overwritten
        /// with column i of BackLinearSystem.
        /// </summary>
        public static void BuildnewBase(int i)
        {

            int rank = GetRank2();
            // Rank is taken from colIndexList, so GaussElimination must have run first or the base
            // has no columns.
            Base = new double[NumbEquations][];
            for (int row = 0; row < NumbEquations; row++)
            {
                Base[row] = new double[rank + 1];
                for (int colIndx = 0; colIndx < rank; colIndx++)
                {
                    int col = colIndexList[colIndx];
                    Base[row][colIndx] = BackLinearSystem[row][col];
                }
                Base[row][rank] = 0;
            }

            for (int j = 0; j < NumbEquations; j++)
            {
                Base[j][0] = BackLinearSystem[j][i];
            }
        }

        /// <summary>
        /// Column keys are used as direct indices, or through mapping when useMap is set. Either
        /// way they must fall in 0 to NumbVariables, and NumbVariables itself lands in the constant
        /// slot.
        /// </summary>
        public static void CopySystem(IList<Dictionary<int, double>> linear, bool useMap = false)
        {
            NumbVariables = GetNumVariables(linear);
            NumbEquations = GetNumEquations(linear);
            int i = 0;
            LinearSystem = new double[NumbEquations][];
            foreach (Dictionary<int, double> line in linear)
            {
                LinearSystem[i] = new double[NumbVariables + 1];
                for (int x = 0; x < NumbVariables; x++)
                    LinearSystem[i][x] = 0;
                foreach (int col in line.Keys)
                {
                    int index = (useMap) ? mapping[col] : col;
                    LinearSystem[i][index] = line[col];
                }
                i++;
            }
        }

        /***********************************************/
        /* Gauss Pivot algorithms and utility functions */
        /***********************************************/

        public static double[][] Transpose()
        {
            // Swap
            // This transposed system is not created for x vectors so we add an empty column
            int temp = NumbEquations;
            NumbEquations = NumbVariables;
            NumbVariables = temp;
            double[][] LTranspose = new double[NumbEquations][];
            for (int j = 0; j < NumbEquations; j++)
            {
                LTranspose[j] = new double[NumbVariables + 1];
                for (int k = 0; k < NumbVariables; k++)
                {
                    LTranspose[j][k] = LinearSystem[k][j];
                }
                LTranspose[j][NumbVariables] = 0;
            }
            // Backup the transposed system
            BackLinearSystem = new double[NumbEquations][];
            for (int i = 0; i < NumbEquations; i++)
            {
                // The backup has no constant column, unlike LTranspose, which has a zero one.
                BackLinearSystem[i] = new double[NumbVariables];
                for (int j = 0; j < NumbVariables; j++)
                {
                    BackLinearSystem[i][j] = LTranspose[i][j];
                }
            }
            return LTranspose;
        }


        private static int FindColumnPivot(int startIndex)
        {
            for (int col = startIndex; col < NumbVariables; col++)
            {
                for (int row = startIndex; row < NumbEquations; row++)
                {
                    if (LinearSystem[row][col] == 0)
                        continue;
                    return col;
                }
            }
            return -1;
        }

        private static void SwapLines(int i, int j)
        {
            double temp = 0;
            if (!IsHLS)
            {
                temp = b[j];
                b[j] = b[i];
                b[i] = temp;
            }
            for (int cols = 0; cols <= NumbVariables; cols++)
            {
                temp = LinearSystem[j][cols]; 
                LinearSystem[j][cols] = LinearSystem[i][cols];
                LinearSystem[i][cols] = temp;
            }
        }


        /// <summary>
        /// Tests whether the first n entries are proportional: zeros must sit in the same places,
        /// and every nonzero ratio a1 / b2 must match the first one. A pair of zeros gives NaN,
        /// which never equals k, so such a pair returns false once k is set.
        /// </summary>
        private static bool AreTwoVectCol(double[] a, double[] b1, int n)
        {
            double k = 0;
            for (int i = 0; i < n; i++)
            {
                double a1 = a[i];
                double b2 = b1[i];
                if ((a1 != 0 && b2 == 0) || (a1 == 0 && b2 != 0)) 
                    return false;
                if (k == 0)
                    k = a1 / b2;
                if (k != a1 / b2)
                    return false;
            }
            return true;
        }

        public static void GaussElimination()
        {
            // contains any index from 1 to NB_VARS + 1, for shifting cols and get solutions
            colIndexList = new List<int>();

            // counter is the first row searched for the next pivot, and it rises by one per pivot,
            // just like i.
            int counter = 0;
            int colIndex = 0;
            int i = 0;
            while (i < NumbVariables && i < NumbEquations)
            {
                if (i % 20 == 0)
                    Console.WriteLine(i + " lines.");
                colIndex = i;
                /*
                 * Simply search for the Pivot at index i, 
                 * if none found, look next for the first non-zero value on the line, and swap colls
                 */
                int pivot = FindPivotIndex(counter, i, ref colIndex);
                // When no nonzero entry is left at or right of column i, the loop stops, and
                // colIndexList then holds exactly the rank.
                if (pivot < 0)
                    return;
                counter++;
                // Keep track of identity matrix columns for simple solution handling
                colIndexList.Add(colIndex);
                if (i != pivot)
                    SwapLines(i, pivot); // Pivot at the ith col
                double pivotVal = LinearSystem[i][colIndex];
                if (pivotVal != 0)
                    HandleLines(i, pivotVal);
                i++;
            }
        }

        private static void HandleLines(int i, double a)
        {
            for (int j = i + 1; j < NumbEquations; j++)
                HandleLine(i, j, a);
        }

        private static void HandleLine(int i, int j, double a)
        {
            // The multiplier is taken from the pivot column of step i.
            double sj = LinearSystem[j][colIndexList[i]];
            double multiplier = sj / a;
            // Starting at column i skips columns to its left, which are already zero below the
            // pivot row. The loop goes up to NumbVariables inclusive so the constant column is
            // updated too.
            for (int k = i; k <= NumbVariables; k++)
            {
                Update(i, j, k, multiplier);
            }
        }

        private static void Update(int i, int j, int k, double multiplier)
        {
            LinearSystem[j][k] = LinearSystem[j][k] - LinearSystem[i][k] * multiplier;
        }

        // When we cannot count the number of unkowns, solution is simply the rank ( d )
        // and thus shows the nb of unkowns ( that depends only of the case )
        // But when d = NumbVariables, we need to consider the row containing ax + by + ... + pz = const
        // if const = 0 then there is a solution, otherwise, it doesn't
        private static bool HLSHasSolution()
        {
            // The rank is one past the last nonzero diagonal entry, so a matrix with every
            // diagonal entry zero still reports 1.
            int d = GetRank();
            return (d != NumbVariables) ? true : false;
        }

        /// <summary>
        /// After elimination, rows from rank onward have all-zero coefficients, so any nonzero
        /// constant there is an equation 0 = c, which makes the system inconsistent.
        /// </summary>
        public static bool LSHasSolution()
        {
            int rank = GetRank2();
            for (int i = rank; i < NumbEquations; i++)
            {
                if (LinearSystem[i][NumbVariables] != 0)
                    return false;
            }
            return true;
        }

        private static int GetRank2()
        {
            return colIndexList.Count;
        }
        private static int GetRank()
        {
            int rank = 0;
            int squaredSys = Math.Min(NumbEquations, NumbVariables);
            for (int i = 0; i < squaredSys; i++)
            {
                if (LinearSystem[i][i] != 0)
                    rank = i;
            }
            rank = rank + 1;
            return rank;
        }

        private static double[] CopyVector(double[][] a, int i)
        {
            int rows = a.GetLength(0);
            double[] b1 = new double[rows];
            for (int row = 0; row < rows; row++)
            {
                b1[row] = a[row][i];
            }
            return b1;
        }

        private static double[][] CopyMatrix(double[][] m)
        {
            int n = m.GetLength(0);
            // NumbVariables is reset to the column count of m, and each row's constant is taken
            // from b, so b must have at least as many entries as m has rows.
            int cols = m[0].GetLength(0);
            NumbVariables = cols;
            double[][] m2 = new double[n][];
            for (int rows = 0; rows < n; rows++)
            {
                m2[rows] = new double[cols + 1];
                for (int c = 0; c < cols; c++)
                {
                    m2[rows][c] = m[rows][c];
                }
                m2[rows][NumbVariables] = b[rows];
            }
            return m2;
        }

        /// <summary>
        /// Column i of BackLinearSystem is in the span of the Base columns exactly when Base x =
        /// that column is consistent. The pivot columns that BuildnewBase reads are kept.
        /// </summary>
        public static bool VectorisInSubspace(int i)
        {
            IList<int> baseColumns = colIndexList;
            b = CopyVector(BackLinearSystem, i);
            LinearSystem = CopyMatrix(Base);
            GaussElimination();
            bool isInSubspace = LSHasSolution();
            colIndexList = baseColumns;
            return isInSubspace;
        }

        public static IDictionary<int, Dictionary<int, double>> Solutions = new Dictionary<int, Dictionary<int, double>>();
        public static void Solve()
        {
            Solutions.Clear();
            int rank = GetRank2();
            int a, var2;
            double num;
            // Gauss Jordan Elimination Algorithm ( Processed from right to left )
            for (int i = rank - 1; i >= 0; i--)
            {
                int p = colIndexList[i];
                double pivot = LinearSystem[i][p];
                for (int r = 0; r < i; r++)
                {
                    double a2 = LinearSystem[r][p];
                    if (a2 != 0)
                        for (int c = p; c < NumbVariables; c++)
                            LinearSystem[r][c] = LinearSystem[r][c] - ((a2 / pivot) * LinearSystem[i][c]);
                }
            }

            // Printing and storing the solutions
            for (int i = 0; i < rank; i++)
            {
                // Every index below NumbVariables must be a key of ReverseMapping, or the lookup
                // throws.
                a = ReverseMapping[colIndexList[i]];
                Solutions.Add(a, new Dictionary<int, double>());
                for (int j = colIndexList[i] + 1; j < NumbVariables; j++)
                {
                    // Row i reads pivot * x_a + sum(c_j * x_j) = 0, so x_a = sum(-c_j / pivot * x_j).
                    num = -LinearSystem[i][j] / LinearSystem[i][colIndexList[i]];
                    if (num == 0)
                        continue;
                    var2 = ReverseMapping[j];
                    Solutions[a].Add(var2, num);
                }
            }
        }

        // Unordered Matrix
        private static int FindPivotIndex(int startIndex, int pivot, ref int colIndex)
        {
            // Searching starts at row startIndex and column pivot. The first nonzero found, column
            // by column, is taken, not the largest, so no partial pivoting is done against rounding.
            for (int j = pivot; j < NumbVariables; j++)
            {
                for (int i = startIndex; i < NumbEquations; i++)
                {
                    double temp = LinearSystem[i][j];
                    if (temp != 0)
                    {
                        colIndex = j;
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
