// Stand-in for the host's licence manager (GxLMgr.exe). A licence tool is not rebuilt: this one
// refuses every request.
using System;

namespace GxLMgr
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("Licence manager stand-in: no licence can be registered here (arguments: {0}).", string.Join(" ", args));
            return 1;
        }
    }
}
