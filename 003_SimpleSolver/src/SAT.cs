/*
 * Builds a random 3-SAT instance from console input, rewrites it through two clause
 * transformations, and turns the result into linear and quadratic rows handed to QuadraticSystem.
 * Generate3SAT drives the chain in a fixed order: random clauses go into system, GenerateNew3SAT
 * rebuilds system so every clause holds a positive literal, From3SAT_2_1IN3SAT expands each clause
 * into three in system2, and From1In3SATtoRealSystem numbers the variables and emits the rows. The
 * shared static max carries the highest variable number between steps, so each newly introduced
 * variable is fresh. DumpSat writes each stage as space-separated text in the format LoadSatFile
 * reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LinearSystemSolver;
using QudraticSolver;


namespace SimpleSolver
{
    public class SAT
    {
        /// <summary>
        /// Current 3-SAT clauses, each a list of signed variable numbers where a minus sign marks
        /// negation. GenerateNew3SAT sorts and replaces them in place.
        /// </summary>
        private static IList<List<int>> system = new List<List<int>>();
        /// <summary>
        /// Clauses produced by From3SAT_2_1IN3SAT, three for every clause of system.
        /// </summary>
        private static IList<List<int>> system2 = new List<List<int>>();
        /// <summary>
        /// Holds a random weight in [0.001, 0.999] per variable number. A weight is added only for
        /// variables not yet present, so earlier weights survive later loads.
        /// </summary>
        private static IDictionary<int, double> values = new Dictionary<int, double>();
        /// <summary>
        /// Written by DumpSolutions under the singular heading, ahead of the passed solutions.
        /// </summary>
        private static IDictionary<int, int> FoundValues = new Dictionary<int, int>();
        private static readonly string Share = @"C:\Devs\Output\SAT";
        private static object thisLock = new object();

        private static Random rand = new Random();
        private static IList<double> randomValues = new List<double>();

        /// <summary>
        /// Highest variable number in use. GenerateNew3SAT resets it from the clauses, and each
        /// later step takes fresh numbers by incrementing it.
        /// </summary>
        private static int max = 0;

        private static Random RandomObject = new Random();
        
        //Load The systemFile .
       public static void LoadSatFile()
         {
             // Reads the file DumpSat writes as SAT.txt. Every space-separated token must parse as
             // an int, so a blank line or doubled space gives an empty token and int.Parse throws.
             string filePath = Path.Combine(Share, "SAT.txt");

             system.Clear();

             string[] lines = File.ReadAllLines(filePath);

             foreach (string line in lines)
             {
                 List<string> numbers = line.Split(' ').ToList();

                 List<int> current = new List<int>();

                 foreach (string number in numbers)
                 {
                     // Parse the literal.

                     int n = int.Parse(number);

                     if (n == 0)
                         continue;

                     current.Add(n);
                 }

                 system.Add(current);
             }

             for (int i = 0; i < system.Count; i++)
             {
                 List<int> current = system[i];

                 foreach (int var in current)
                 {
                     if (!values.ContainsKey(Math.Abs(var)))
                         values.Add(Math.Abs(var), rand.Next(1, 1000) / 1000.0);
                 }
             }
         }

        // Write the known values to the disk.

       public static void DumpSolutions(IDictionary<int,int> solutions)
       {
           // Counts only data lines, not the two headings, so the printed total is
           // FoundValues.Count plus solutions.Count.
           int lines = 0;
         
           string allSolutions = "All_Solutions.txt";

           // 1. Dump the singular variables.

           if(!Directory.Exists(Share))
            Directory.CreateDirectory(Share);

           string path = Path.Combine(Share, allSolutions);

           // StreamWriter opened on a path overwrites any existing file.
           using(StreamWriter writer = new StreamWriter(path))
           {
             writer.WriteLine("Singular variables :");

             foreach(int var in FoundValues.Keys)
             {
               string line = var.ToString() + " "+ FoundValues[var].ToString();

               writer.WriteLine(line);

               ++lines;
             }

             writer.WriteLine("Non Singular variables :");

             foreach(int var in solutions.Keys)
             {
                string line = var.ToString() + " " + solutions[var].ToString();

               writer.WriteLine(line);
                
                ++lines;
             }
           }

           Console.WriteLine(lines +" =  lines are saved to the file.");
       }

       public static void DumpSat(IList<List<int>> sys, string Name)
       {
           int lines = 0;

           if(!Directory.Exists(Share))
            Directory.CreateDirectory(Share);

           string path = Path.Combine(Share,Name);

           using(StreamWriter writer = new StreamWriter(path))
           {
              for(int i =0 ; i < sys.Count;i++)
              { 
                  List<int> col = sys[i];
                  
                  // Each literal is prefixed with a space and the leading space is then trimmed.
                  // The clause 3, -1, 2 is written as "3 -1 2", and an empty clause as an empty
                  // line.
                  string line = string.Empty;

                  foreach(int number in col)
                    line += " "+number ;

                  line = line.TrimStart(' ');

                  writer.WriteLine(line);
               
                  ++lines;
              }
           }

           Console.WriteLine(lines +" =  lines are saved to the file.");
       }

        private static void mapVariables()
        {   
            // Columns are numbered from zero in first-seen order of absolute variable numbers over
            // system2. For clauses (5,9,12) then (9,13,14), the columns are 5→0, 9→1, 12→2, 13→3,
            // 14→4.
            int nextValue = 0;

            LS.mapping.Clear();
            
            foreach(var clause in system2)
            {   
                int x = Math.Abs(clause[0]);
                int y = Math.Abs(clause[1]);
                int z = Math.Abs(clause[2]);

                if(!LS.mapping.ContainsKey(x)){
                    LS.mapping[x] = nextValue;
                    nextValue++;
                }

                if( !LS.mapping.ContainsKey(y)){
                    LS.mapping[y] = nextValue;
                    nextValue++;
                }

                if( !LS.mapping.ContainsKey(z)){
                    LS.mapping[z] = nextValue;
                    nextValue++;
                }
            }
        
            foreach(var variable in LS.mapping)
                LS.ReverseMapping.Add(variable.Value, variable.Key);
        }

        public static void Generate3SAT()
        {
            system.Clear();
            
            // 1. Generate the system.

            Random rand = new Random();

            // Ask the user for the input.
            Console.WriteLine("Enter clauses number .");

            // int.Parse throws on input that is not a whole number. A variables count of 0 makes
            // rand.Next(1, 1) always return 1, and a negative count makes it throw.
            int clausesNumber = int.Parse(Console.ReadLine());

            Console.WriteLine("Enter variables number.");

            int variablesNumber = int.Parse(Console.ReadLine());

            // generate the system.
            for(int i =0;i < clausesNumber;i++)
            {
                List<int> current = new List<int>();

                for(int j =0;j < 3; j++)
                {
                    // A sign of 0 keeps the variable positive and 1 negates it; a variable may
                    // repeat within a clause.
                    int sign = rand.Next(0,2);

                    int variable = rand.Next(1,variablesNumber + 1);

                    current.Add( sign == 0 ? variable : (-1)*variable);
                }

                system.Add(current);
            } 

            // 1. Pune valorile in matricea variables.
        
            for(int i =0;i < system.Count;i++)
            {
                List<int> current = system[i];

                foreach(int var in current)
                {
                    if(!values.ContainsKey(Math.Abs(var)))
                      values.Add(Math.Abs(var),rand.Next(1,1000) /1000.0 );
                }
            }


            // Both files are written before GenerateNew3SAT sorts and replaces the clauses, so
            // both hold the random instance.
            DumpSat(system,"SAT.txt");
            DumpSat(system,"SAT1.txt");
            
            // PASUL 1. Obtinerea unu nou 3SAT.

            GenerateNew3SAT();

            // Afiseaza noul 3SAT in fisier.

            DumpSat(system,"SAT2.txt"); 

            // PASUL 2. Obtinerea instantei pentru 1in3SAT din 3SAT.

            From3SAT_2_1IN3SAT();

            DumpSat(system2,"SAT3.txt");
            
            // PASUL 3. Obtinerea sistemelr  reale din 1IN3SAT.

            From1In3SATtoRealSystem();
        }

         public static void SolveLinear()
         {
            QuadraticSystem.SolveLinearSystem();
         }

         public static void SolveQuadratic()
         {
           QuadraticSystem.SolveQuadraticSystem();
         }
 
         /// <summary>
         /// Each 1-in-3 clause (x,y,z) gives the linear row x − y − z = 0 over the mapped columns
         /// plus a quadratic term in the SAT numbers of y and z. The first literal is looked up
         /// without Math.Abs.
         /// </summary>
         private static void From1In3SATtoRealSystem()
        {
            // Must run before the loop, because each row looks up LS.mapping by variable number.
            mapVariables();

            foreach(var clause in system2)
            {
                // The first literal is always positive here. GenerateNew3SAT puts positive
                // literals first in every clause, and From3SAT_2_1IN3SAT starts its other two
                // clauses with a negated negative literal or a fresh variable.
                int x = clause[0];
                int y = Math.Abs(clause[1]);
                int z = Math.Abs(clause[2]);

                // QuadraticSystem.Add receives the variable numbers of y and z before they are
                // replaced by column indices.
                QuadraticSystem.Add(y,z);
                
                x = LS.mapping[x];
                y = LS.mapping[y];
                z = LS.mapping[z];

                // The initializer throws on duplicate keys. Every system2 clause holds two fresh
                // variables distinct from each other and from its remaining literal, so the three
                // columns always differ.
                QuadraticSystem.linear.Add( new Dictionary<int, double>(){ {x,1},{y,-1},{z,-1} });
            }

            QuadraticSystem.Generate(LS.mapping.Count);
       }

       private static bool IsNegativeClause(List<int> l)
       {
           // Returns true only when every literal is negative; an empty list counts as negative
           // and a zero as non-negative.
           foreach(int var in l)
           {
               if(var >=0)
                  return false;
           }
           
           return true;
       }

        private static void GenerateNew3SAT()
        {
            IList<List<int>> positive = new List<List<int>>();
            IList<List<int>> negative = new List<List<int>>();

            // 1. Sort .

            foreach(var col in system)
            { col.Sort();
              // Sorting ascending and then reversing orders each clause descending, so positive
              // literals come first: (-4, 2, -1) becomes (2, -1, -4).
              col.Reverse(); }
            
            // 2. Separa clauzele pozitive de cela negative. Mai intai separam clauzele negative de cele pozitive.

            foreach(var col in system)
            {
                bool negativeColumn =  IsNegativeClause(col);

                if(negativeColumn)
                    negative.Add(col);
                else
                    positive.Add(col);
            }

            // With no all-negative clause, the message is shown and the method continues. The
            // later loop then adds nothing, leaving only the positive clauses.
            if(negative.Count ==0)
            {
                Console.WriteLine("The system is valid.");
                Console.ReadKey();
            }

            // 3. Obtine maximul pentru clauze pozitive.
            
            max = GetMaxVariables();

            // Collected before system.Clear, so it lists the positive variables of the whole
            // instance.
            List<int> posList = GetPositiveVariables();
            
            posList.Sort();

            system.Clear();
            
            foreach(var col in positive)
                 system.Add(col);

            // Genereaza restullos clauzelor.

            foreach(var singleVar in posList)
            {
                foreach(var neg in negative)
                {
                    // Worked example: with max 5, positive variable 4 and negative clause
                    // (-1,-2,-3), the loop adds (6,-1,-2) and (4,-3,-6). The rebuilt system has
                    // positive.Count + 2 × posList.Count × negative.Count clauses.
                    max = max +1;

                    // Each negative clause must hold at least three literals, or the indexing
                    // throws.
                    int n1 = neg[0];
                    int n2 = neg[1];
                    int n3 = neg[2];

                    List<int> col = new List<int>();
                    List<int> col2 = new List<int>();

                    col.Add(max);
                    col.Add(n1);
                    col.Add(n2);

                    col2.Add(singleVar);
                    col2.Add(n3);
                    col2.Add( (-1)*max ); 

                    system.Add(col);
                    system.Add(col2);
                }
            }
        }

        private static void From3SAT_2_1IN3SAT()
        {
            system2.Clear();
            
            foreach(var col in system)
            {
               int x = col[0];
               int y = col[1];
               int z = col[2];
           
                // We need four more extra variables.

               bool negativeSecond = false;
               bool negativeLast = false;
 
              if(y < 0)
                negativeSecond = true;
              if(z < 0)
                negativeLast = true;

              // Takes four fresh numbers per clause, so max grows by four for each clause of
              // system.
              int A = ++max;
              int B = ++max;
              int A_ = ++max;
              int B_ = ++max;

              // The clause x, y, z becomes (x, B, A_) plus one clause each for y and z, with
              // literal order set by sign. For example, y = -7 gives (7, A, A_) and y = 7 gives
              // (A, -7, A_). z is handled the same way with B and B_.
              system2.Add( new List<int>(){x,B,A_});

               //Depending on the sign I push the value.

              if(negativeSecond)
                  system2.Add( new List<int>(){ (-1)*y,A,A_});
              else  
                  system2.Add( new List<int>(){A,(-1)*y,A_});


              if(negativeLast)
                  system2.Add( new List<int>(){ (-1)*z,B,B_});
              else
                  system2.Add( new List<int>(){ B_,(-1)*z,B});

            }
        }

        private static List<int> GetPositiveVariables()
        {
            List<int> list = new List<int>();
            
            foreach(var col in system)
            {
                foreach(var var in col)
                {
                    // Skips non-positive literals and ones already listed, keeping first-seen
                    // order; for the clauses (3,-1,2) and (2,5,-3) the result is 3, 2, 5.
                    if(var <= 0 || list.Contains(var))
                      continue;
                    
                    list.Add(var);
                }
            }

            return list;
        }
        
       private static int GetMaxVariables()
       {

            // This local max hides the static field. The method returns the largest absolute
            // literal, or 0 for an empty system.
            int max =0;

            foreach(var col in system)
            {
                foreach(var var in col)
                {   if(max >= Math.Abs(var))
                      continue;
                    
                    max = Math.Abs(var);
                }
            }

            return max;
       }
 
    }
}
