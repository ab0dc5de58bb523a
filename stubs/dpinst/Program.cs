// Stand-in for Microsoft's driver package installer (dpinst.exe), placed as x64/dpinst.exe and
// x86/dpinst.exe beside InstDrv.exe. "/SW /SA /LM" installs every .inf of its own folder into the
// store folder "driverstore" beside it; "/S /U <inf>" removes that one. Exit code 0 on success.
using System;
using System.IO;
using System.Reflection;

namespace dpinst
{
	class Program
	{
		static int Main(string[] args)
		{
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string store = Path.Combine(dir, "driverstore");
			int u = Array.IndexOf(args, "/U");
			try
			{
				if (u >= 0)
				{
					if (u + 1 >= args.Length)
					{
						return 1;
					}
					string installed = Path.Combine(store, Path.GetFileName(args[u + 1].Replace('\\', '/')));
					if (!File.Exists(installed))
					{
						return 1;
					}
					File.Delete(installed);
					return 0;
				}
				Directory.CreateDirectory(store);
				string[] infs = Directory.GetFiles(dir, "*.inf");
				foreach (string inf in infs)
				{
					File.Copy(inf, Path.Combine(store, Path.GetFileName(inf)), true);
				}
				return infs.Length > 0 ? 0 : 1;
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				return 1;
			}
		}
	}
}
