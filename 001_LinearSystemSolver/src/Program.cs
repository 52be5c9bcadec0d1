/*
 * Reads a variable count and an equation count, builds a random system whose constants come from
 * LS.txt when present, reduces it by Gaussian elimination and reports whether it is consistent.
 */
using System;
using LinearSystemSolver;

namespace LinearSystemSolver
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.DarkGreen;
            Console.WriteLine("Enter the number of variables");
            int n = int.Parse(Console.ReadLine());
            Console.WriteLine("Enter the number of equations");
            int m = int.Parse(Console.ReadLine());

            // Set before Generate, which reads this flag when filling the constant column.
            LS.IsHLS = false;
            LS.Generate(n, m);
            LS.GaussElimination();
            bool has = LS.LSHasSolution();
            if (has)
                Console.WriteLine("The system has solutions");
            else
                Console.WriteLine("The system has no solutions");

            Console.ReadKey();

        }
    }
}
