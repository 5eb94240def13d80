// Stand-in for the Protection Server's own installer. A licence server is not rebuilt: this one
// writes a placeholder server file into the folder that it is given.
using System;
using System.IO;

namespace ProtectionServerSetup
{
    static class Program
    {
        static int Main(string[] args)
        {
            Directory.CreateDirectory(args[0]);
            File.WriteAllText(Path.Combine(args[0], "ProtectionServer.txt"), "Placeholder written by the Protection Server installer stand-in; no server runs here.");
            Console.WriteLine("Protection Server installer stand-in: placeholder installed in {0}", args[0]);
            return 0;
        }
    }
}
