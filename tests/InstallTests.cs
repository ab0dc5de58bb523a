/*
 * Runs InstDrv.exe under mono from the folder above the test assembly's folder. It expects the
 * driver package file to appear in the driverstore for the OS bitness, and to leave again with the
 * argument U. The other tests call private steps of Uninst.Program by reflection: finding the
 * Cocodori data folder under Pictures or else under Desktop, deleting it with its read-only files,
 * removing the startup shortcut, and deleting the settings file under HOME.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace tests
{
	/// <summary>InstDrv with the driver installer stand-in, and Uninst's steps.</summary>
	public class InstallTests
	{
		static readonly Type Uninst = typeof(Uninst.Program);
		/// <summary>
		/// Two calls to GetDirectoryName give the parent of the folder that holds the test
		/// assembly.
		/// </summary>
		static readonly string Bin = Path.GetDirectoryName(Path.GetDirectoryName(typeof(InstallTests).Assembly.Location));

		static int InstDrv(string args)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "InstDrv.exe " + args);
			info.UseShellExecute = false;
			info.WorkingDirectory = Bin;
			using (Process p = Process.Start(info))
			{
				p.WaitForExit();
				// The exit code is returned, but the test judges the run only by the files on
				// disk.
				return p.ExitCode;
			}
		}

		[Fact]
		public void InstDrvInstallsTheDriverPackageAndRemovesItWithU()
		{
			string store = Path.Combine(Bin, Environment.Is64BitOperatingSystem ? "x64" : "x86", "driverstore");
			// The store is cleared first so that the next assertion sees a file created by this
			// run.
			if (Directory.Exists(store)) Directory.Delete(store, true);
			InstDrv("");
			Assert.True(File.Exists(Path.Combine(store, "usbinst.inf")));
			InstDrv("U");
			Assert.False(File.Exists(Path.Combine(store, "usbinst.inf")));
		}

		/// <summary>
		/// Builds a Cocodori folder with a date subfolder and read-only files, so deletion must
		/// also handle read-only entries.
		/// </summary>
		static string UserFolder(Environment.SpecialFolder where)
		{
			string dir = Path.Combine(Environment.GetFolderPath(where), "Cocodori");
			Directory.CreateDirectory(Path.Combine(dir, "20240101"));
			File.WriteAllText(Path.Combine(dir, "20240101", "101010.txt"), "");
			File.SetAttributes(Path.Combine(dir, "20240101", "101010.txt"), FileAttributes.ReadOnly);
			File.WriteAllText(Path.Combine(dir, "readonly.bmp"), "");
			File.SetAttributes(Path.Combine(dir, "readonly.bmp"), FileAttributes.ReadOnly);
			return dir;
		}

		[Fact]
		public void UninstFindsTheUserFolderUnderPicturesElseDesktopAndDeletesItWhole()
		{
			string pictures = UserFolder(Environment.SpecialFolder.MyPictures);
			string found = (string)Helpers.Call(Uninst, "GetInstallDataPath");
			// The found path may use backslashes and a trailing separator, so both are normalized
			// before comparing.
			Assert.Equal(Path.GetFullPath(pictures), Path.GetFullPath(found.Replace('\\', '/')).TrimEnd('/'));
			Assert.True((bool)Helpers.Call(Uninst, "DeleteDirectory", new DirectoryInfo(found)));
			Assert.False(Directory.Exists(pictures));

			// The Pictures copy was deleted above, so the lookup must fall through to Desktop.
			string desktop = UserFolder(Environment.SpecialFolder.Desktop);
			found = (string)Helpers.Call(Uninst, "GetInstallDataPath");
			Assert.Equal(Path.GetFullPath(desktop), Path.GetFullPath(found.Replace('\\', '/')).TrimEnd('/'));
			// The test removes this folder itself, because here only the lookup is under check.
			Directory.Delete(desktop, true);
		}

		[Fact]
		public void UninstRemovesTheStartupShortcutAndTheSettingsThroughCocodori()
		{
			string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "cocodori.lnk");
			File.WriteAllText(link, "");
			Helpers.Call(Uninst, "autoStartUp", false);
			Assert.False(File.Exists(link));

			// The settings file is placed at the HOME-based path that DeleteConfig2 must find and
			// delete.
			string config = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".local", "share", "cocodori_evidencehere", "1.0.0.0", "user.config");
			Directory.CreateDirectory(Path.GetDirectoryName(config));
			File.WriteAllText(config, "<configuration />");
			Assert.True((bool)Helpers.Call(Uninst, "DeleteConfig2"));
			Assert.False(File.Exists(config));
		}
	}
}
