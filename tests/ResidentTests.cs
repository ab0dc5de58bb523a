/*
 * Checks the resident form Form0 end to end. It covers hot-key registration, counted through the
 * imported StubHotKeyCount, and finding the printer and its firmware version. It also covers print
 * jobs from PrintClass, whose output lands as PBM files in the folder FreshSettings returns,
 * stopping jobs, the second-start message, device removal and arrival, and the message for
 * colliding hot keys. Window messages are built with Message.Create and handed to the private
 * WndProc instead of being posted, so each handler runs synchronously.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using cocodori;
using cocodori.Properties;
using Xunit;

namespace tests
{
	/// <summary>The resident start, the USB protocol through the stand-in printer, device changes and hot keys.</summary>
	public class ResidentTests
	{
		// The stand-in's own count of a registered modifier and key (stubs/win32).
		[DllImport("user32.dll")]
		static extern int StubHotKeyCount(uint mod, uint vk);
		/// <summary>
		/// 2 is MOD_CONTROL and 0x2C is VK_SNAPSHOT, the Print Screen key.
		/// </summary>
		const uint CONTROL = 2, SNAPSHOT = 0x2C;

		[Fact]
		public void ResidentStartRegistersHotKeysFindsThePrinterAndExitReleasesThem()
		{
			string save;
			Helpers.FreshSettings(out save);
			using (Helpers.DialogWatch dialogs = new Helpers.DialogWatch())
			{
				Form0 resident = Helpers.StartResident();
				// Plain Print Screen and Ctrl+Print Screen are each expected to be registered
				// exactly once.
				Assert.Equal(1, StubHotKeyCount(0, SNAPSHOT));
				Assert.Equal(1, StubHotKeyCount(CONTROL, SNAPSHOT));
				Assert.True(DeviceManagement.IsDeviceConnect);
				Assert.Equal("1.2.0.15", PrintClass.FWVersionString);
				Assert.IsType<Form1>(Form1.FormArray[0]);
				Assert.IsType<Form6>(Form1.FormArray[5]);

				Helpers.Exit(resident);
				Assert.Equal(0, StubHotKeyCount(0, SNAPSHOT));
				Assert.Equal(0, StubHotKeyCount(CONTROL, SNAPSHOT));
				Assert.Empty(dialogs.Texts);
			}
		}

		/// <summary>
		/// Rows are 576 dots, packed 8 to a byte, so 72 bytes each; energy and temperature factor
		/// come from the first media entry.
		/// </summary>
		internal static PrintClass.PRINTPRAM Job(uint height, uint copies)
		{
			PrintClass.PRINTPRAM p = new PrintClass.PRINTPRAM();
			PrintClass.PRINT_MEDIA media = PrintClass.MediaList[0];
			p.PrintEnergy = media.PrintEnergy;
			p.Tempfactor = media.Tempfactor;
			p.Width = 576;
			p.Height = height;
			p.Copies = copies;
			p.Stride = 72;
			p.Lines = 100;
			p.Buffer = new byte[72 * height];
			// Bytes follow i * 7, truncated to a byte, so rows differ and a misplaced row would
			// fail the comparisons.
			for (int i = 0; i < p.Buffer.Length; i++) p.Buffer[i] = (byte)(i * 7);
			return p;
		}

		[Fact]
		public void APrintJobOfTwoCopiesReachesThePrinterWithTheCutMarginBetween()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				PrintClass.PRINTPRAM job = Job(250, 2);
				PrintClass.SetWatchStatus = true;
				Assert.True(PrintClass.PrintStart(ref job));
				Assert.True(Helpers.Pump(() => !PrintClass.IsPrinting && Helpers.NewestPbm(printOut) != null));

				int width, height;
				byte[] rows = Helpers.ReadPbm(Helpers.NewestPbm(printOut), out width, out height);
				Assert.Equal(576, width);
				// Two copies of 250 rows with a 113-row margin between them: 250 * 2 + 113 = 613
				// rows.
				Assert.Equal(250 * 2 + 113, height);
				Assert.Equal(job.Buffer, rows.Take(72 * 250).ToArray());
				// The second copy starts after 250 + 113 rows, at byte 72 * 363.
				Assert.Equal(job.Buffer, rows.Skip(72 * (250 + 113)).ToArray());
				// the cut mark: rows 36 and 37 of the margin, dots 0 to 31
				int mark = 72 * (250 + 36);
				// Four 0xFF bytes set dots 0 to 31 (a set bit is black in PBM), and byte 4 stays
				// zero.
				Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0 }, rows.Skip(mark).Take(5).ToArray());
				Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0 }, rows.Skip(mark + 72).Take(5).ToArray());
				// The first 36 rows of the margin must be blank.
				Assert.All(rows.Skip(72 * 250).Take(72 * 36), b => Assert.Equal(0, b));
			});
		}

		[Fact]
		public void StoppingAJobSendsTheAbortAndNothingIsPrinted()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				// 900 rows times 20 copies keeps the job running long enough to be stopped.
				PrintClass.PRINTPRAM job = Job(900, 20);
				PrintClass.SetWatchStatus = true;
				Assert.True(PrintClass.PrintStart(ref job));
				// Waits until lines are moving, so the stop hits a running job.
				Assert.True(Helpers.Pump(() => PrintClass.GetInternalStatus.TransferedLines > 0));
				PrintClass.PrintStop();
				Assert.True(Helpers.Pump(() => !PrintClass.IsPrinting));
				Assert.True(PrintClass.GetInternalStatus.TransferedLines < PrintClass.GetInternalStatus.TotalLines);
				// Extra pumping gives late output time to appear before the check that none did.
				Helpers.Pump(() => false, 300);
				Assert.Null(Helpers.NewestPbm(printOut));

				// without status watching, a chunk the printer refuses (rows of 36 bytes, not 72) ends the job with the abort
				job = Job(100, 1);
				job.Width = 288;
				job.Stride = 36;
				PrintClass.SetWatchStatus = false;
				Assert.True(PrintClass.PrintStart(ref job));
				// A shorter 3-second wait, since a refused chunk should end the job quickly.
				Assert.True(Helpers.Pump(() => !PrintClass.IsPrinting, 3000));
				Helpers.Pump(() => false, 300);
				Assert.Null(Helpers.NewestPbm(printOut));
			});
		}

		[Fact]
		public void ASecondStartsMessageShowsTheHistoryAgain()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				Form1 closed = (Form1)Form1.FormArray[0];
				// button2 on the history window is expected to close it and clear slot 0.
				Helpers.Call(closed, "button2_Click", closed, EventArgs.Empty);
				Assert.Null(Form1.FormArray[0]);

				// what ShowPrevProcess posts to the window EnumerateWindows finds by this title
				Assert.Equal("常駐", resident.Text);
				object[] args = { Message.Create(resident.Handle, (int)Form0.USER_EVENT.WM_TASK, IntPtr.Zero, IntPtr.Zero) };
				Helpers.Call(resident, "WndProc", args);
				Form1 history = Assert.IsType<Form1>(Form1.FormArray[0]);
				// A new Form1 must be created; the closed instance is not reused.
				Assert.NotSame(closed, history);
				Assert.True(history.Visible);
			});
		}

		/// <summary>
		/// Builds a DEV_BROADCAST_DEVICEINTERFACE in unmanaged memory and passes it as lParam of
		/// WM_DEVICECHANGE (0x0219). The size goes at offset 0, the device type at 4, the class
		/// GUID at 12 and the name at 28; the port text sits between the second and third '#'.
		/// </summary>
		static void DeviceChange(Form0 resident, int wParam, string port = "cocodori")
		{
			IntPtr buf = Marshal.AllocHGlobal(512);
			try
			{
				// Zeroing all 512 bytes leaves the ASCII name followed by zeros.
				for (int i = 0; i < 512; i++) Marshal.WriteByte(buf, i, 0);
				string name = @"\\?\usb#vid_0000&pid_0000#" + port + "#{914e17ef-d814-4409-abf6-3dfdd1e8fcc9}";
				Marshal.WriteInt32(buf, 0, 32 + 2 * name.Length);
				Marshal.WriteInt32(buf, 4, 5);   // DBT_DEVTYP_DEVICEINTERFACE
				Marshal.Copy(new Guid("{914E17EF-D814-4409-ABF6-3DFDD1E8FCC9}").ToByteArray(), 0, buf + 12, 16);
				byte[] text = System.Text.Encoding.ASCII.GetBytes(name);
				Marshal.Copy(text, 0, buf + 28, text.Length);
				object[] args = { Message.Create(resident.Handle, 0x0219, (IntPtr)wParam, buf) };
				Helpers.Call(resident, "WndProc", args);
				// Pumping lets the work that follows the message run before the caller asserts.
				Helpers.Pump(() => false, 300);
			}
			finally
			{
				// Freed even when WndProc throws.
				Marshal.FreeHGlobal(buf);
			}
		}

		[Fact]
		public void RemovalAndArrivalOfThePrinterAreFollowedAndArrivalResetsItsMode()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				DeviceChange(resident, 0x8004);   // DBT_DEVICEREMOVECOMPLETE
				Assert.False(DeviceManagement.IsDeviceConnect);

				// Clearing the version means the wait below passes only on a fresh mode-reset
				// reply read after arrival.
				Helpers.ClearFirmwareVersion();
				DeviceChange(resident, 0x8000);   // DBT_DEVICEARRIVAL
				Assert.True(DeviceManagement.IsDeviceConnect);
				Assert.True(Helpers.Pump(() => PrintClass.FWVersionString == "1.2.0.15"));

				// plugged into another port: the driver is opened on the new path
				DeviceChange(resident, 0x8004);
				// The port variable is set so the printer answers on port2, the same port the
				// arrival message names.
				Environment.SetEnvironmentVariable("COCODORI_PRINTER_PORT", "port2");
				Helpers.ClearFirmwareVersion();
				DeviceChange(resident, 0x8000, "port2");
				Assert.True(Helpers.Pump(() => PrintClass.FWVersionString == "1.2.0.15"));
			});
		}

		[Fact]
		public void BothHotKeysOnTheSameKeyShowTheTextKeysMessage()
		{
			string save;
			Helpers.FreshSettings(out save);
			// Both hot keys use setting 3, so they collide; exactly one message box carrying
			// Stationing2 is expected.
			Settings.Default.BmpHotKey = 3;
			Settings.Default.TxtHotKey = 3;
			Settings.Default.Save();
			using (Helpers.DialogWatch dialogs = new Helpers.DialogWatch())
			{
				Form0 resident = Helpers.StartResident();
				Helpers.Exit(resident);
				Assert.Equal(1, dialogs.Texts.Count);
				Assert.Contains(Resources.Stationing2, dialogs.Texts[0]);
			}
		}
	}
}
