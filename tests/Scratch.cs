using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

// LS, QuadraticSystem and SAT keep their state in static fields.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SolverTests
{
    /// <summary>
    /// A temporary working folder for one test, so that the programs' Share folder lands in it.
    /// </summary>
    public sealed class Scratch : IDisposable
    {
        private readonly string previous = Directory.GetCurrentDirectory();
        public readonly string Folder = Directory.CreateTempSubdirectory("solver").FullName;
        public readonly string Share;

        public Scratch()
        {
            Share = Path.Combine(Folder, @"C:\Devs\Output\SAT");
            Directory.SetCurrentDirectory(Folder);
        }

        // Runs a program in a terminal, as its users do, with the answers and a few keys typed in.
        public string Run(string program, string answers)
        {
            ProcessStartInfo start = new ProcessStartInfo("script")
            {
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            start.ArgumentList.Add("-qec");
            start.ArgumentList.Add("dotnet \"" + Path.Combine(AppContext.BaseDirectory, program + ".dll") + "\"");
            start.ArgumentList.Add("/dev/null");
            using Process process = Process.Start(start);
            process.StandardInput.Write(answers + "xxxx");
            process.StandardInput.Close();
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            if (!process.WaitForExit(120000))
                process.Kill(true);
            return output.Result;
        }

        public string[] Lines(string name)
        {
            return File.ReadAllLines(Path.Combine(Share, name));
        }

        public int[][] Clauses(string name)
        {
            return Lines(name).Select(line => line.Split(' ').Select(int.Parse).ToArray()).ToArray();
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(Folder, true);
        }
    }
}
