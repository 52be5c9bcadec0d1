using System;

namespace SimpleSolver
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.ForegroundColor = ConsoleColor.DarkGreen;

            //Do the generation of the 3SAT .

           SAT.Generate3SAT();

            // Try to solve the linear system.

           SAT.SolveLinear();

            // Try to solve the quadratic system.

           SAT.SolveQuadratic();

            // Wait for a key press.

            Console.ReadKey();
        }
    }
}
