/*
 * xUnit tests that run capture mode inside a resident instance, calling Form2's handlers by name
 * through Helpers.Call instead of using real input. One test puts a drawn screen picture into
 * Form2, drags a selection, prints it, and decodes the newest PBM output to check where the square
 * lands. The other presses the picture hot key with only text on the clipboard and checks the
 * message form and the forms left afterwards.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using cocodori;
using Xunit;

namespace tests
{
	/// <summary>Capture mode: the clipboard's screen picture, a chosen part, printed.</summary>
	public class CaptureTests
	{
		static void Mouse(Form f, string handler, int x, int y)
		{
			Helpers.Call(f, handler, f, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		[Fact]
		public void ADraggedPartOfTheScreenPictureIsPrintedAt576Dots()
		{
			string save;
			string printOut = Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				Bitmap screen = new Bitmap(1000, 600);
				using (Graphics g = Graphics.FromImage(screen))
				{
					g.Clear(Color.White);
					g.FillRectangle(Brushes.Black, 300, 200, 100, 100);
				}
				// Mono's clipboard does not hand pictures back (Clipboard.GetImage is null there), so the
				// screen picture is put where Form2's Load puts the clipboard's.
				Form2 capture = new Form2();
				Helpers.Form2Picture(capture, screen);
				// Slot 0 is emptied and slot 1 gets the capture form, the same arrangement the
				// hot-key test sees while capture mode is open.
				Form1.FormArray[0].Close();
				Form1.FormArray[0] = null;
				Form1.FormArray[1] = capture;
				Helpers.Pump(() => false, 200);

				// choose 200 x 200 from (250, 150): the square fills its middle half
				Mouse(capture, "pictureBox1_MouseDown", 250, 150);
				Mouse(capture, "pictureBox1_MouseMove", 450, 350);
				Mouse(capture, "pictureBox1_MouseUp", 450, 350);
				using (TextModeTests.ClosePrintWindowWhenDone())
				{
					TextModeTests.Click(capture, "pictureBox2_MouseUp");
				}
				Assert.Equal(DialogResult.OK, PrintWindow.Result);

				int width, height;
				byte[] rows = Helpers.ReadPbm(Helpers.NewestPbm(printOut), out width, out height);
				// The 200 x 200 selection is scaled to 576 dots, so the square's span 50..150
				// inside it becomes 144..432.
				Assert.Equal(576, width);
				Assert.Equal(576, height);
				// Each PBM row is 576 / 8 = 72 bytes, with the leftmost pixel in the high bit. For
				// example, pixel (288, 288) is byte 288 * 72 + 36 with mask 0x80.
				Func<int, int, bool> black = (x, y) => (rows[y * 72 + x / 8] & (0x80 >> (x % 8))) != 0;
				Assert.True(black(288, 288));
				Assert.False(black(100, 100));
				Assert.False(black(500, 288));
			});
		}

		[Fact]
		public void TheCaptureHotKeyOpensCaptureModeAndNoPictureShowsTheMessage()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				int shown = 0;
				bool opened = false;
				using (Helpers.Answer("Form9", f => { shown = Form9.Type; opened = Form1.FormArray[1] is Form2; ((Button)Helpers.Get(f, "button1")).PerformClick(); return true; }))
				{
					Clipboard.SetText("no picture");
					Helpers.Press(Form0.bmpHotKey);
					// Waits until the answer callback has recorded Form9.Type, or until 3000
					// passes.
					Helpers.Pump(() => shown != 0, 3000);
				}
				Assert.True(opened);
				Assert.Equal(1, shown);
				// Once the message is dismissed, capture mode is gone and slot 0 holds a Form1
				// again.
				Assert.Null(Form1.FormArray[1]);
				Assert.IsType<Form1>(Form1.FormArray[0]);
			});
		}
	}
}
