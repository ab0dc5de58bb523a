/*
 * Checks the history window Form1 against a save folder built on disk: two date folders, a text
 * file and a bitmap in the older one, and SelectFolder pointing at it. The first test reads both
 * list boxes and prints the bitmap through the print dialog. It reads the PBM from the printer
 * output folder, then opens the text file, which is expected to put the preview in FormArray[6]
 * and empty slot 0. The second builds Form1 over a missing folder and expects empty lists with no
 * message box.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using cocodori;
using cocodori.Properties;
using Xunit;

namespace tests
{
	/// <summary>The history window: date folders, their files, opening text and pictures.</summary>
	public class HistoryTests
	{
		[Fact]
		public void HistoryListsTheDateFoldersAndOpensTextAndPictures()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			// An empty newer folder makes the order visible: 20240202 is listed above 20240101.
			Directory.CreateDirectory(Path.Combine(save, "20240202"));
			string older = Path.Combine(save, "20240101");
			Directory.CreateDirectory(older);
			File.WriteAllText(Path.Combine(older, "101010.txt"), "from history");
			Bitmap picture = new Bitmap(288, 100);
			using (Graphics g = Graphics.FromImage(picture)) g.Clear(Color.Black);
			// 288 by 100 dots; the print comes out 576 by 200, so both sides are expected to
			// double.
			picture.Save(Path.Combine(older, "101010.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
			// SelectFolder makes the window open on the older folder rather than the first one
			// listed.
			Settings.Default.SelectFolder = older;
			Settings.Default.Save();

			Helpers.WithResident(resident =>
			{
				Form1 history = Assert.IsType<Form1>(Form1.FormArray[0]);
				ListBox folders = (ListBox)Helpers.Get(history, "listBox1");
				ListBox files = (ListBox)Helpers.Get(history, "listBox2");
				Assert.Equal(new object[] { "20240202", "20240101" }, folders.Items.Cast<object>());
				Assert.Equal("20240101", folders.SelectedItem);
				Assert.Equal(new object[] { "101010.bmp", "101010.txt" }, files.Items.Cast<object>());

				files.SelectedItem = "101010.bmp";
				// button1 opens the print dialog modally; the timer closes it once the job ends,
				// which lets PerformClick return.
				using (TextModeTests.ClosePrintWindowWhenDone())
				{
					((Button)Helpers.Get(history, "button1")).PerformClick();
				}
				int width, height;
				Helpers.ReadPbm(Helpers.NewestPbm(printOut), out width, out height);
				Assert.Equal(576, width);
				Assert.Equal(200, height);

				files.SelectedItem = "101010.txt";
				((Button)Helpers.Get(history, "button1")).PerformClick();
				Form7 preview = Assert.IsType<Form7>(Form1.FormArray[6]);
				Assert.Equal("from history", ((TextBox)Helpers.Get(preview, "textBox1")).Text);
				// After the preview takes the text, ReadText is expected to be empty and the
				// history slot cleared.
				Assert.Equal("", Form7.ReadText);
				Assert.Null(Form1.FormArray[0]);
			});
		}

		[Fact]
		public void AMissingSaveFolderShowsAnEmptyHistory()
		{
			string save;
			Helpers.FreshSettings(out save);
			// This folder is never created.
			Settings.Default.SaveFolder = Path.Combine(save, "gone");
			Settings.Default.Save();
			// DialogWatch collects any message box so that the test can require there were none.
			using (Helpers.DialogWatch dialogs = new Helpers.DialogWatch())
			using (Form1 history = new Form1())
			{
				Assert.Empty(((ListBox)Helpers.Get(history, "listBox1")).Items);
				Assert.Empty(((ListBox)Helpers.Get(history, "listBox2")).Items);
				Assert.Empty(dialogs.Texts);
			}
		}
	}
}
