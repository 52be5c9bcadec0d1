using System.Collections.Generic;
namespace QudraticSolver
{
    /// <summary>
    /// Keys are variable indexes and values their coefficients; a variable absent from a dictionary
    /// has coefficient zero.
    /// </summary>
    public class QuadraticEquation
    {
        // Example (a + b)(c + d)
        //FirstLinearEquation = a + b; 
        public Dictionary<int,double> FirstLinearEquation = new Dictionary<int,double>();
        //SecondLinearEquation = c + d;
        public Dictionary<int, double> SecondLinearEquation = new Dictionary<int, double>();
    }
}
