using System;
using com.quavanex.catjsystem.catjsyhttp.localserver;

namespace com.quavanex.catjsystem.start
{
	/// <summary>
	/// Starts the local servlet server: CATJSystemServer &lt;install folder&gt; &lt;port&gt;
	/// The install folder holds resources/ (servlet definitions, message catalogs); port 0 takes a
	/// free port. The server serves until the process is stopped.
	/// </summary>
	public static class CATJSystemServer
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length != 2 || !int.TryParse(args[1], out port))
			{
				Console.Error.WriteLine("usage: CATJSystemServer <install folder> <port>");
				return 2;
			}
			string installPath = System.IO.Path.GetFullPath(args[0]);
			if (!System.IO.Directory.Exists(installPath))
			{
				Console.Error.WriteLine("CATJSystemServer: no install folder " + installPath);
				return 2;
			}
			LocalServletManager server = new LocalServletManager(installPath, port);
			Console.WriteLine("CATJSystemServer: serving " + installPath + " on port " + server.getListeningPort());
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}
	}
}
