/*
 * Checks the text preview Form7 and the media list in PrintClass. It covers the line cleanup in
 * DeleteCRLFString, the clamping of the two length boxes when each box is left, and the canvas the
 * preview draws into. That canvas is a 1-bit image 576 dots wide whose height follows the length
 * limits. The preview tests start from fresh settings inside Helpers.WithResident, set
 * Form7.ReadText before building the form, and reach private handlers and fields by name through
 * Helpers.Call and Helpers.Get.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using cocodori;
using Xunit;

namespace tests
{
	/// <summary>PrintClass's media list and the text preview's own rules.</summary>
	public class Form7Tests
	{
		[Fact]
		public void MediaListIsReadFromTheMediaResource()
		{
			// First throws when no media is named メモタイプ, so the lookup is itself part of the
			// check.
			PrintClass.PRINT_MEDIA memo = PrintClass.MediaList.First(m => m.MediaType == "メモタイプ");
			Assert.True(memo.PrintEnergy > 0);
			Assert.Equal("印刷紙：メモタイプ", Form6.GetThermalPaper());
		}

		[Fact]
		public void EmptyLinesAreDroppedAndEveryKeptLineEnds()
		{
			// Traced: "a\r\n\r\n\n b" keeps "a" and " b" with its leading space, drops the empty
			// line and the lone \n, and ends each kept line with Environment.NewLine, so the
			// expected string is built with that replacement.
			Assert.Equal("a\r\n b\r\n".Replace("\r\n", System.Environment.NewLine), Form7.DeleteCRLFString("a\r\n\r\n\n b"));
			// Empty input gives empty output, not a lone line break.
			Assert.Equal("", Form7.DeleteCRLFString(""));
		}

		static Form7 NewPreview(string text)
		{
			// The static text is set before construction so the new preview starts with it.
			Form7.ReadText = text;
			return new Form7();
		}

		static TextBox Box(Form7 f, string control)
		{
			// The handlers read the inner textBox1 of each numeric control, so the test writes to
			// that box.
			return ((UserControlNumeric)Helpers.Get(f, control)).textBox1;
		}

		[Fact]
		public void TypedLengthLimitsAreClampedWhenTheBoxIsLeft()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				using (Form7 f = NewPreview("abc"))
				{
					Box(f, "userControl22").Text = "300";
					// Leaving focus is not simulated, so the leave handler is called directly; 300
					// is over the maximum and comes back as 250.
					Helpers.Call(f, "userControl22_Leave", f, System.EventArgs.Empty);
					Assert.Equal("250", Box(f, "userControl22").Text);

					// a minimum above the maximum comes down to it
					Box(f, "userControl22").Text = "100";
					// userControl22 holds the maximum and userControl23 the minimum; the maximum
					// is now 100, so a minimum of 120 is lowered to it.
					Helpers.Call(f, "userControl22_Leave", f, System.EventArgs.Empty);
					Box(f, "userControl23").Text = "120";
					Helpers.Call(f, "userControl23_Leave", f, System.EventArgs.Empty);
					Assert.Equal("100", Box(f, "userControl23").Text);

					// a maximum under the floor goes up to 40, and never under the minimum
					Box(f, "userControl23").Text = "60";
					Helpers.Call(f, "userControl23_Leave", f, System.EventArgs.Empty);
					// Traced: with the minimum at 60, a maximum of 30 would rise to the floor of
					// 40, but it must not fall under the minimum, so it ends at 60.
					Box(f, "userControl22").Text = "30";
					Helpers.Call(f, "userControl22_Leave", f, System.EventArgs.Empty);
					Assert.Equal("60", Box(f, "userControl22").Text);
				}
			});
		}

		[Fact]
		public void PreviewPacksTextInto576DotRowsWithinTheLengthLimits()
		{
			string save;
			Helpers.FreshSettings(out save);
			Helpers.WithResident(resident =>
			{
				using (Form7 f = NewPreview("あいう\r\nabc"))
				{
					// The canvas is read from the private field right after construction.
					Bitmap canvas = (Bitmap)Helpers.Get(f, "mPrintCanvas");
					Assert.Equal(PixelFormat.Format1bppIndexed, canvas.PixelFormat);
					Assert.Equal(576, canvas.Width);
					// short text is padded to the minimum length: (40 - 14) * 8 rows
					Assert.Equal((40 - 14) * 8, canvas.Height);
					// Palette index 0 is black and index 1 is white.
					Assert.Equal(Color.Black.ToArgb(), canvas.Palette.Entries[0].ToArgb());
					Assert.Equal(Color.White.ToArgb(), canvas.Palette.Entries[1].ToArgb());
					// Some black pixel is expected in the top-left 200 by 40 area, where the first
					// line of text is drawn.
					Assert.Contains(Enumerable.Range(0, 40).SelectMany(y => Enumerable.Range(0, 200).Select(x => canvas.GetPixel(x, y).ToArgb())), c => c == Color.Black.ToArgb());
					// The bottom-right corner stays white because the padding rows are blank.
					Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(570, canvas.Height - 1).ToArgb());

					// long text is cut at the maximum: (250 - 14) * 8 rows
					string lines = string.Join("\r\n", Enumerable.Range(0, 200).Select(i => "line " + i));
					((TextBox)Helpers.Get(f, "textBox1")).Text = lines;
					// Setting the text box redraws the canvas; 200 lines exceed the maximum, so
					// the height is capped at (250 - 14) * 8 = 1888 and must still be at least
					// 1800.
					Assert.InRange(((Bitmap)Helpers.Get(f, "mPrintCanvas")).Height, 1800, (250 - 14) * 8);
				}
			});
		}
	}
}
