using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using cocodori;
using cocodori.Properties;

namespace tests
{
	/// <summary>Shared set-up for the tests: temporary folders, the stand-in printer's output, reflection, pumping.</summary>
	static class Helpers
	{
		public static string NewTempDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "cocodori-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Settings pointing at a fresh save folder; the printer writes into a fresh folder, returned.</summary>
		public static string FreshSettings(out string saveFolder)
		{
			Settings.Default.Reset();
			saveFolder = NewTempDir();
			Settings.Default.SaveFolder = saveFolder;
			Settings.Default.Save();
			string printOut = NewTempDir();
			Environment.SetEnvironmentVariable("COCODORI_PRINTER_OUT", printOut);
			Environment.SetEnvironmentVariable("COCODORI_PRINTER", null);
			Environment.SetEnvironmentVariable("COCODORI_PRINTER_PAPER", null);
			Environment.SetEnvironmentVariable("COCODORI_PRINTER_PORT", null);
			return printOut;
		}

		public static object Get(object target, string name)
		{
			Type t = target as Type ?? target.GetType();
			FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (f != null) return f.GetValue(target is Type ? null : target);
			return t.GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(target is Type ? null : target);
		}

		public static object Call(object target, string name, params object[] args)
		{
			Type t = target as Type ?? target.GetType();
			return t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.Invoke(target is Type ? null : target, args);
		}

		/// <summary>Runs the message loop until done() holds or the time runs out.</summary>
		public static bool Pump(Func<bool> done, int ms = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(ms);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				if (done()) return true;
				Thread.Sleep(10);
			}
			return done();
		}

		/// <summary>
		/// While a modal window runs its own loop, a timer hands each newly opened window of the
		/// given type name to answer(), which closes it. Returns the timer; dispose it when done.
		/// </summary>
		public static System.Windows.Forms.Timer Answer(string typeName, Func<Form, bool> answer)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += (s, e) =>
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f.GetType().Name == typeName && f.Visible && answer(f))
					{
						return;
					}
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>Text of every control on a window, for reading a message box.</summary>
		public static string AllText(Control c)
		{
			string s = c.Text;
			// Mono's message box keeps its text in a field of its own and paints it
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(string) && f.DeclaringType == c.GetType()) s += "\n" + f.GetValue(c);
			}
			foreach (Control child in c.Controls) s += "\n" + AllText(child);
			return s;
		}

		/// <summary>Closes every message box that opens while it lives, keeping its text.</summary>
		public class DialogWatch : IDisposable
		{
			public readonly System.Collections.Generic.List<string> Texts = new System.Collections.Generic.List<string>();
			readonly System.Windows.Forms.Timer timer;
			public DialogWatch()
			{
				timer = Answer("MessageBoxForm", f => { Texts.Add(AllText(f)); f.Close(); return true; });
			}
			public void Dispose() { timer.Dispose(); }
		}

		/// <summary>Forgets the printer's answer to the last mode reset, so the next one shows.</summary>
		public static void ClearFirmwareVersion()
		{
			typeof(PrintClass).GetField("Ver", BindingFlags.NonPublic | BindingFlags.Static)
				.SetValue(null, Activator.CreateInstance(typeof(PrintClass).GetNestedType("MODE_RESET_RSP", BindingFlags.NonPublic)));
		}

		/// <summary>Starts the resident part as Program.Main does, with no argument.</summary>
		public static Form0 StartResident()
		{
			ClearFirmwareVersion();
			Form0 resident = new Form0();
			Pump(() => PrintClass.FWVersionString != "0.0.0.0" || !DeviceManagement.IsDeviceConnect, 5000);
			Pump(() => !(bool)Get(Get(resident, "Dev"), "bRcvStart"), 2000);
			return resident;
		}

		/// <summary>Runs body with the resident part started and ended around it; no message box may open.</summary>
		public static void WithResident(Action<Form0> body)
		{
			using (DialogWatch dialogs = new DialogWatch())
			{
				Form0 resident = StartResident();
				try
				{
					body(resident);
				}
				finally
				{
					Exit(resident);
				}
				Xunit.Assert.Empty(dialogs.Texts);
			}
		}

		/// <summary>Ends it through the tray menu's 終了.</summary>
		public static void Exit(Form0 resident)
		{
			Call(resident, "End_Click", resident, EventArgs.Empty);
			Pump(() => false, 200);
			for (int i = 0; i < Form1.FormArray.Length; i++)
			{
				if (Form1.FormArray[i] != null) Form1.FormArray[i].Dispose();
				Form1.FormArray[i] = null;
			}
			resident.Dispose();
		}

		/// <summary>Delivers WM_HOTKEY for this hot key to the window that registered it.</summary>
		public static void Press(Form0.HotKey key)
		{
			Form window = (Form)Get(key, "form");
			object[] args = { Message.Create(window.Handle, 0x312, (IntPtr)(int)Get(window, "id"), IntPtr.Zero) };
			Call(window, "WndProc", args);
		}

		public static void Form2Picture(Form2 capture, Bitmap picture)
		{
			typeof(Form2).GetField("mCapture", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(capture, picture);
			PictureBox box = (PictureBox)Get(capture, "pictureBox1");
			box.Image = picture;
			box.Size = picture.Size;
		}

		public static string NewestPbm(string dir)
		{
			string[] files = Directory.GetFiles(dir, "*.pbm");
			Array.Sort(files);
			return files.Length == 0 ? null : files[files.Length - 1];
		}

		/// <summary>Reads a P4 PBM: width, height and the rows (72 bytes each for 576 dots).</summary>
		public static byte[] ReadPbm(string path, out int width, out int height)
		{
			byte[] all = File.ReadAllBytes(path);
			int pos = 0;
			string[] head = new string[2];
			for (int i = 0; i < 2; i++)
			{
				int start = pos;
				while (all[pos] != '\n') pos++;
				head[i] = System.Text.Encoding.ASCII.GetString(all, start, pos - start);
				pos++;
			}
			string[] wh = head[1].Split(' ');
			width = int.Parse(wh[0]);
			height = int.Parse(wh[1]);
			byte[] rows = new byte[all.Length - pos];
			Array.Copy(all, pos, rows, 0, rows.Length);
			return rows;
		}
	}
}
