// Stand-in for the other programs of the product that PPRLoader starts (VPMLoader, LCALoader,
// PPRDaemon), which are not part of this project: prints the arguments it was given, exits 0.
// Built once per program name by stubs/<name>/<name>.csproj.
using System;
using System.Diagnostics;

class ToolStandIn
{
    static int Main(string[] args)
    {
        string name = Process.GetCurrentProcess().MainModule.ModuleName;
        Console.WriteLine(name + " stand-in called with: " + string.Join(" ", args));
        return 0;
    }
}
