/*
 * Reads a variable count and an equation count from the console, builds a random quadratic system
 * of that size, runs the solver on it, then waits for a key.
 */
using System;

namespace QudraticSolver
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.DarkGreen;
            Console.WriteLine("Enter the number of variables");
            int numVariables = int.Parse(Console.ReadLine());
            Console.WriteLine("Enter the number of equations");
            int numEquations = int.Parse(Console.ReadLine());
            QuadraticSystem.Generate(numVariables, numEquations);
            QuadraticSystem.SolveQuadraticSystem();
            Console.ReadKey();
        }
    }
}
