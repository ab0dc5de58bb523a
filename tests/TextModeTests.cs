/*
 * Checks text mode, where TXT_Click on the resident form reads the clipboard, saves the text into
 * the day's folder and opens the preview in FormArray[6]. Printing from the preview runs
 * PrintWindow, whose output is read back as PBM. PrintWindow is also run directly to see its
 * messages for a missing printer, paper out and a stop. Other tests cover the Form9 messages for
 * empty text and an unwritable folder, the naming rules of GetSaveFolderPath, and the threshold in
 * Create1bppImage. Modal windows are closed by Helpers.Answer timers; ClosePrintWindowWhenDone
 * keeps the dialog's final label in PrintMessage.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cocodori;
using cocodori.Properties;
using Xunit;

namespace tests
{
	/// <summary>Text mode from the clipboard to the printer, its messages, and the print dialog's reports.</summary>
	public class TextModeTests
	{
		/// <summary>
		/// Set by the timer callback while the dialog is open and read after ShowDialog returns.
		/// </summary>
		internal static string PrintMessage;

		/// <summary>Closes the print dialog once it has finished, keeping its message.</summary>
		internal static Timer ClosePrintWindowWhenDone()
		{
			return Helpers.Answer("PrintWindow", f =>
			{
				Button close = (Button)Helpers.Get(f, "button2");
				// Returning false while button2 is disabled keeps the timer polling until the job
				// has ended.
				if (!close.Enabled) return false;
				PrintMessage = ((Label)Helpers.Get(f, "label1")).Text;
				close.PerformClick();
				return true;
			});
		}

		internal static void Click(Form f, string handler)
		{
			// Handlers are called directly with a left click at 0,0.
			Helpers.Call(f, handler, f, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		static string Today(string save)
		{
			// Matches the yyyyMMdd date folders that the history lists.
			return Path.Combine(save, DateTime.Now.ToString("yyyyMMdd"));
		}

		[Fact]
		public void TextModeSavesTheClipboardTextAndPrintsItTwice()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			// SaveJson makes a .json file beside the .txt.
			Settings.Default.SaveJson = true;
			Settings.Default.Save();
			Helpers.WithResident(resident =>
			{
				Clipboard.SetText("first line\r\nsecond line");
				Helpers.Call(resident, "TXT_Click", resident, EventArgs.Empty);

				string txt = Directory.GetFiles(Today(save), "*.txt").Single();
				Assert.Equal("first line\r\nsecond line", File.ReadAllText(txt));
				// The .json holds the same raw clipboard text, and a .bmp shares the base name.
				Assert.Equal("first line\r\nsecond line", File.ReadAllText(Path.ChangeExtension(txt, ".json")));
				Assert.True(File.Exists(Path.ChangeExtension(txt, ".bmp")));
				Form7 preview = Assert.IsType<Form7>(Form1.FormArray[6]);

				((UserControlNumeric)Helpers.Get(preview, "userControl21")).textBox1.Text = "2";
				// The dialog is closed once done, after userControl21 has set two copies.
				using (ClosePrintWindowWhenDone())
				{
					Click(preview, "pictureBox8_MouseUp");
				}
				Assert.Equal(DialogResult.OK, PrintWindow.Result);
				Assert.Equal(Resources.String_PrintComplete, PrintMessage);

				int width, height, rows1 = PrintWindow.PrintImage.Height;
				byte[] rows = Helpers.ReadPbm(Helpers.NewestPbm(printOut), out width, out height);
				// Two copies with the 113-row margin, as in the resident print test.
				Assert.Equal(rows1 * 2 + 113, height);
				// The second copy must match the first row for row.
				Assert.Equal(rows.Take(72 * rows1), rows.Skip(72 * (rows1 + 113)));
				// Some ink in the first 40 rows shows the text was drawn.
				Assert.Contains(rows.Take(72 * 40), b => b != 0);
			});
		}

		[Fact]
		public void TheTextHotKeyOpensThePreview()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				Clipboard.SetText("hot key");
				Helpers.Press(Form0.txtHotKey);
				Assert.IsType<Form7>(Form1.FormArray[6]);
			});
		}

		[Fact]
		public void NothingPrintableOrAnUnwritableFolderShowTheirMessages()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				System.Collections.Generic.List<int> shown = new System.Collections.Generic.List<int>();
				// Each Form9 records its Type and is closed with button1.
				using (Helpers.Answer("Form9", f => { shown.Add(Form9.Type); ((Button)Helpers.Get(f, "button1")).PerformClick(); return true; }))
				{
					Clipboard.Clear();
					Helpers.Call(resident, "TXT_Click", resident, EventArgs.Empty);
					// Text made only of line breaks counts as nothing printable and gives the same
					// type 1 as an empty clipboard.
					Clipboard.SetText("\r\n\r\n");
					Helpers.Call(resident, "TXT_Click", resident, EventArgs.Empty);
					Assert.Equal(new[] { 1, 1 }, shown);
					// Neither attempt saves a file or leaves a preview or message window open.
					Assert.Empty(Directory.GetFileSystemEntries(save));
					Assert.Null(Form1.FormArray[6]);
					Assert.Null(Form1.FormArray[9]);

					// a save folder under a file cannot be written
					string file = Path.Combine(save, "file");
					File.WriteAllText(file, "");
					// The folder cannot be created under a regular file, which gives type 2 and a
					// Directry starting with that path.
					Settings.Default.SaveFolder = Path.Combine(file, "sub");
					Settings.Default.Save();
					Clipboard.SetText("text");
					Helpers.Call(resident, "TXT_Click", resident, EventArgs.Empty);
					Assert.Equal(new[] { 1, 1, 2 }, shown);
					Assert.StartsWith(Path.Combine(file, "sub"), Form9.Directry);
				}
			});
		}

		static void ShowPrintWindow()
		{
			Bitmap img = new Bitmap(576, 20);
			using (Graphics g = Graphics.FromImage(img)) g.Clear(Color.Black);
			// An all-black 576 by 20 image.
			PrintWindow.PrintImage = Form5.Create1bppImage(img, 1.0f);
			PrintWindow.ThermalPaper = Form6.Get_ThermalPaper();
			PrintWindow.PrintNum = 1;
			PrintMessage = null;
			using (ClosePrintWindowWhenDone())
			{
				// ShowDialog blocks until the timer closes the dialog.
				PrintWindow.Instance.ShowDialog();
			}
		}

		[Fact]
		public void ThePrintDialogReportsAMissingPrinterAndPaperOut()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			// With COCODORI_PRINTER set to off, the dialog is expected to report
			// String_DeviceNotConnect; finally resets it so later runs find the printer.
			Environment.SetEnvironmentVariable("COCODORI_PRINTER", "off");
			try
			{
				Helpers.WithResident(resident =>
				{
					ShowPrintWindow();
					Assert.Equal(Resources.String_DeviceNotConnect, PrintMessage);
					Assert.NotEqual(DialogResult.OK, PrintWindow.Result);
				});
			}
			finally
			{
				Environment.SetEnvironmentVariable("COCODORI_PRINTER", null);
			}

			Helpers.WithResident(resident =>
			{
				try
				{
					// A paper value of 0 is expected to give String_PaperEmpty and no output file.
					Environment.SetEnvironmentVariable("COCODORI_PRINTER_PAPER", "0");
					ShowPrintWindow();
					Assert.Equal(Resources.String_PaperEmpty, PrintMessage);
					Assert.NotEqual(DialogResult.OK, PrintWindow.Result);
					Assert.Null(Helpers.NewestPbm(printOut));
				}
				finally
				{
					Environment.SetEnvironmentVariable("COCODORI_PRINTER_PAPER", null);
				}
			});
		}

		[Fact]
		public void StoppingInThePrintDialogEndsTheJobAsStopped()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				// 1888 rows and 99 copies keep the job long enough to be stopped.
				PrintWindow.PrintImage = Form5.Create1bppImage(new Bitmap(576, 1888), 1.0f);
				PrintWindow.ThermalPaper = Form6.Get_ThermalPaper();
				PrintWindow.PrintNum = 99;
				bool pressed = false;
				using (Helpers.Answer("PrintWindow", f =>
				{
					// Waits for lines to move, then presses Stop once; pressed keeps it from
					// pressing again.
					if (pressed || PrintClass.GetInternalStatus.TransferedLines == 0) return false;
					((Button)Helpers.Get(f, "button1")).PerformClick();
					return pressed = true;
				}))
				using (ClosePrintWindowWhenDone())
				{
					PrintWindow.Instance.ShowDialog();
				}
				Assert.Equal(Resources.String_PrintStoped, PrintMessage);
				Assert.NotEqual(DialogResult.OK, PrintWindow.Result);
				Assert.Null(Helpers.NewestPbm(printOut));
			});
		}

		[Fact]
		public void SaveNamesFollowTheTimeAndTheSaveSettings()
		{
			string save;
			Helpers.FreshSettings(out save);
			string txt = "", json = "", img = "";
			bool counted = false;
			// json is expected empty here, img shares the txt base name with .bmp, and no counter
			// suffix is used.
			Assert.True(Form6.GetSaveFolderPath(Form6.PATHTYPE.DIR_TXT, ref txt, ref json, ref counted, ref img));
			Assert.Equal("", json);
			Assert.Equal(Path.ChangeExtension(txt, ".bmp"), img);
			Assert.False(counted);

			// a name already taken this second gets _1
			DateTime now = DateTime.Now;
			Directory.CreateDirectory(Today(save));
			// Names for this second and the next two are taken, so the result gets _1 even if the
			// clock ticks during the call.
			for (int s = 0; s < 3; s++) File.WriteAllText(Path.Combine(Today(save), now.AddSeconds(s).ToString("HHmmss") + ".bmp"), "");
			Assert.True(Form6.GetSaveFolderPath(Form6.PATHTYPE.DIR_TXT, ref txt, ref json, ref counted, ref img));
			Assert.EndsWith("_1.txt", txt);
			Assert.True(counted);

			// With SaveText off, the text path is empty but the call still succeeds.
			Settings.Default.SaveText = false;
			Settings.Default.Save();
			Assert.True(Form6.GetSaveFolderPath(Form6.PATHTYPE.DIR_TXT, ref txt, ref json, ref counted, ref img));
			Assert.Equal("", txt);

			// An empty SaveFolder makes the call fail.
			Settings.Default.SaveFolder = "";
			Settings.Default.Save();
			Assert.False(Form6.GetSaveFolderPath(Form6.PATHTYPE.DIR_TXT, ref txt, ref json, ref counted, ref img));
		}

		[Fact]
		public void DarkPixelsTurnBlackAndLightOnesWhite()
		{
			Bitmap img = new Bitmap(10, 2);
			for (int x = 0; x < 10; x++)
			{
				// Row 0 is dark (0x30) and row 1 light (0xD0); at scale 1.0 they must fall on
				// opposite sides of the threshold.
				img.SetPixel(x, 0, Color.FromArgb(0x30, 0x30, 0x30));
				img.SetPixel(x, 1, Color.FromArgb(0xD0, 0xD0, 0xD0));
			}
			Bitmap bw = Form5.Create1bppImage(img, 1.0f);
			Assert.Equal(PixelFormat.Format1bppIndexed, bw.PixelFormat);
			Assert.Equal(Color.Black.ToArgb(), bw.Palette.Entries[0].ToArgb());
			Assert.Equal(Color.White.ToArgb(), bw.Palette.Entries[1].ToArgb());
			Assert.Equal(Color.Black.ToArgb(), bw.GetPixel(9, 0).ToArgb());
			Assert.Equal(Color.White.ToArgb(), bw.GetPixel(9, 1).ToArgb());
		}
	}
}
