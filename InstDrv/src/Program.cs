using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
 
namespace InstDrv
{
    class Program
    {
        static int Main(string[] args)
        {
            string workdir = "";
            string arg = "";
            string dpinstexe = "dpinst.exe";	//Driver Installer
            string inst = "";
            string infName = "usbinst.inf";

            workdir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (args.Length > 0)
            {
                inst = args[0];
            }

            //OSのビット数を取得
            if (System.Environment.Is64BitOperatingSystem)
            {
                workdir = workdir + @"\x64\";
            }
            else
            {
                workdir = workdir + @"\x86\";
            }

            // Only an exact uppercase "U" as the first argument removes the driver; any other
            // argument, or none, installs.
            if (inst == "U")
            {
                //アンインストール
                arg = "/S /U ";
                // The removal path names the INF file explicitly, quoted so a folder path with
                // spaces survives as one argument.
                arg = arg + "\"" + workdir + infName + "\"" ;
            }
            else
            {
                //インストール
                arg = arg + "/SW /SA /LM";
            }

            try
            {
                // The tool is expected in the folder matching the OS bitness, beside this program.
                Process p = Process.Start(workdir + dpinstexe, arg);
                // Waits at most 60 seconds, then exits without killing the tool. The tool's exit code is
                // handed on; a tool that cannot be started or is still running gives -1.
                return p.WaitForExit(60000) ? p.ExitCode : -1;
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
