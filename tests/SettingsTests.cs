/*
 * Checks cocodori.exe's start arguments by launching it under mono with a private HOME and looking
 * for its windows through xwininfo. It also checks the settings window Form6 inside the resident
 * part, the update check against file URLs, and the removal of the startup shortcut. Shown counts
 * a title only when the per-window xwininfo output says IsViewable. OldVersions gives the folder
 * under HOME holding per-version settings folders; it is used both to seed old versions and to
 * place a user.config for the uninstall case.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using cocodori;
using cocodori.Properties;
using Xunit;

namespace tests
{
	/// <summary>The start arguments, the settings window and the update check.</summary>
	public class SettingsTests
	{
		[DllImport("user32.dll")]
		static extern int StubHotKeyCount(uint mod, uint vk);

		/// <summary>Starts cocodori.exe beside the tests with its own HOME, as a user starts it.</summary>
		static Process Start(string home, string argument)
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "cocodori.exe " + argument);
			info.UseShellExecute = false;
			// The working folder is the assembly's folder, so cocodori.exe resolves beside the
			// tests.
			info.WorkingDirectory = Path.GetDirectoryName(typeof(Form0).Assembly.Location);
			// A private HOME keeps Pictures, settings and old versions apart from the test
			// process.
			info.EnvironmentVariables["HOME"] = home;
			return Process.Start(info);
		}

		static string Run(string file, string args)
		{
			ProcessStartInfo info = new ProcessStartInfo(file, args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process p = Process.Start(info))
			{
				// Output is read to the end before WaitForExit, so a full pipe cannot block the
				// child.
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output;
			}
		}

		/// <summary>Whether a top-level window of this title is shown on the display.</summary>
		static bool Shown(string title)
		{
			foreach (string line in Run("xwininfo", "-root -children").Split('\n'))
			{
				// The title is matched in quotes; the first token of the trimmed line is the
				// window id passed to the second call.
				if (line.Contains("\"" + title + "\"") && Run("xwininfo", "-id " + line.Trim().Split(' ')[0]).Contains("IsViewable")) return true;
			}
			return false;
		}

		static string OldVersions(string home)
		{
			return Path.Combine(home, ".local", "share", "cocodori_evidencehere");
		}

		[Fact]
		public void InstStartSetsTheSaveFolderRemovesOldVersionsAndShowsTheSettings()
		{
			string home = Helpers.NewTempDir();
			Directory.CreateDirectory(Path.Combine(home, "Pictures"));
			Directory.CreateDirectory(Path.Combine(OldVersions(home), "1.0.0.0"));
			Directory.CreateDirectory(Path.Combine(OldVersions(home), "0.9.0.0", "sub"));
			using (Process p = Start(home, "Inst"))
			{
				try
				{
					// The settings window has up to 15 seconds to appear.
					Assert.True(Helpers.Pump(() => Shown("設定"), 15000));
					Assert.True(Directory.Exists(Path.Combine(home, "Pictures", "Cocodori")));
					Assert.False(Directory.Exists(Path.Combine(OldVersions(home), "0.9.0.0")));
					Assert.True(Directory.Exists(Path.Combine(OldVersions(home), "1.0.0.0")));
				}
				finally
				{
					// Killed in finally, because the process stays resident.
					p.Kill();
				}
			}
		}

		[Fact]
		public void TaskStartStaysResidentWithoutAWindowAndUninstStartDeletesTheSettingsFile()
		{
			string home = Helpers.NewTempDir();
			using (Process p = Start(home, "Task"))
			{
				try
				{
					// After 5 seconds the process must still run and show neither window.
					Helpers.Pump(() => false, 5000);
					Assert.False(p.HasExited);
					Assert.False(Shown("履歴"));
					Assert.False(Shown("設定"));
				}
				finally
				{
					p.Kill();
				}
			}

			string config = Path.Combine(OldVersions(home), "1.0.0.0", "user.config");
			Directory.CreateDirectory(Path.GetDirectoryName(config));
			File.WriteAllText(config, "<configuration />");
			using (Process p = Start(home, "Uninst"))
			{
				// With Uninst the process must end by itself within 15 seconds, with exit code 0.
				Assert.True(p.WaitForExit(15000));
				Assert.Equal(0, p.ExitCode);
			}
			Assert.False(File.Exists(config));
		}

		[Fact]
		public void ChangesInTheSettingsWindowTakeEffectAtOnce()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				// the capture key moves from PrintScreen to Pause
				Form6 settings = (Form6)Form1.FormArray[5];
				((ComboBox)Helpers.Get(settings, "comboBox2")).SelectedIndex = 4;
				// Selecting the entry alone releases plain Print Screen and registers Pause (VK
				// 0x13), while Ctrl+Print Screen stays registered.
				Assert.Equal(0, StubHotKeyCount(0, 0x2C));
				Assert.Equal(1, StubHotKeyCount(0, 0x13));
				Assert.Equal(1, StubHotKeyCount(2, 0x2C));
				// Reload reads the saved file, so this proves the choice was saved and not only
				// held in memory.
				Settings.Default.Reload();
				Assert.Equal(4, Settings.Default.BmpHotKey);

				// paper and empty lines reach an open preview
				Clipboard.SetText("a\r\n\r\nb");
				Helpers.Call(resident, "TXT_Click", resident, EventArgs.Empty);
				Form7 preview = (Form7)Form1.FormArray[6];
				// The preview's pictureBox10 brings up the settings window; slot 5 is read again
				// since it may hold a new instance.
				TextModeTests.Click(preview, "pictureBox10_MouseUp");
				settings = (Form6)Form1.FormArray[5];
				Assert.True(settings.Visible);

				((ComboBox)Helpers.Get(settings, "comboBox1")).SelectedIndex = 1;
				Label paper = (Label)Helpers.Get(preview, "label1");
				// Pumped, because the label may update through the message loop.
				Assert.True(Helpers.Pump(() => paper.Text.Contains(PrintClass.MediaList[1].MediaType)));

				((CheckBox)Helpers.Get(settings, "checkBox2")).Checked = true;
				preview.Refresh();
				TextBox text = (TextBox)Helpers.Get(preview, "textBox1");
				// With empty lines dropped, "a\r\n\r\nb" becomes a and b, each ending with
				// NewLine.
				Assert.True(Helpers.Pump(() => text.Text == "a" + Environment.NewLine + "b" + Environment.NewLine));
			});
		}

		[Fact]
		public void TheUpdateCheckReportsANewerVersionAndStaysSilentOnFailureAtStartup()
		{
			string dir = Helpers.NewTempDir();
			string newest = Path.Combine(dir, "newest.txt");
			using (Helpers.DialogWatch dialogs = new Helpers.DialogWatch())
			{
				File.WriteAllText(newest, "9.9.9.9\n");
				// A local file URI serves as the update source; its content is the version string.
				Settings.Default["UpdateUrl"] = new Uri(newest).AbsoluteUri;
				Form6.CheckUpdateSequence(Form6.VERSION_METHOD.STARTUP);
				Assert.Contains(Resources.Setting_Updata01, string.Join("", dialogs.Texts));

				dialogs.Texts.Clear();
				// The same version as the running one, asked manually, gives Setting_Updata02.
				File.WriteAllText(newest, Application.ProductVersion);
				Form6.CheckUpdateSequence(Form6.VERSION_METHOD.MANUAL);
				Assert.Contains(Resources.Setting_Updata02, string.Join("", dialogs.Texts));

				dialogs.Texts.Clear();
				Settings.Default["UpdateUrl"] = new Uri(Path.Combine(dir, "missing.txt")).AbsoluteUri;
				// A missing file stays silent at startup, but a manual check reports
				// Setting_Updata03.
				Form6.CheckUpdateSequence(Form6.VERSION_METHOD.STARTUP);
				Assert.Empty(dialogs.Texts);
				Form6.CheckUpdateSequence(Form6.VERSION_METHOD.MANUAL);
				Assert.Contains(Resources.Setting_Updata03, string.Join("", dialogs.Texts));
				// Cleared so that later tests do not reach this file.
				Settings.Default["UpdateUrl"] = "";
			}
		}

		[Fact]
		public void AutoStartOffRemovesTheStartupShortcut()
		{
			string link = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), "cocodori.lnk");
			// Any file at that path is enough; autoStartUp(false) must delete it.
			File.WriteAllText(link, "");
			Form6.autoStartUp(false);
			Assert.False(File.Exists(link));
		}
	}
}
