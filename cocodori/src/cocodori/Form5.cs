/*
 * Converts a captured image into a two-color 1-bit bitmap and writes the current print image into
 * a dated save folder. Create1bppImage copies the source pixels out as 32-bit ARGB rows. It then
 * thresholds each pixel's HSL brightness and packs eight pixels per byte, with set bits meaning
 * white. Save_Process reads the save folder from settings, builds a time-stamped .bmp name that is
 * not yet taken, and saves PrintWindow.PrintImage there. Both methods pass failures to
 * Form0.ErrCodeMessage with their own code and swallow the exception.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using cocodori.Properties;

namespace cocodori
{
	/// <summary>
	/// 画像の２値化と保存
	/// </summary>
	public static class Form5
	{
		//------------------------------------------------------------
		//	2値化（明るさが 0.5 * level 未満なら黒）
		//------------------------------------------------------------
		public static Bitmap Create1bppImage( Bitmap img, float level )
		{
			try
			{
				int width = img.Width;
				int height = img.Height;

				byte[] imgData = new byte[width * height * 4];
				BitmapData bmpData = img.LockBits( new Rectangle( Point.Empty, img.Size ),
									ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb );
				// 1行ずつ読む（Strideが幅*4と違う場合があるため）
				for( int iy = 0; iy < height; iy++ )
				{
					// Each row is copied from its own Stride offset into a tightly packed array of
					// width*4 bytes, so pixel (ix, iy) sits at (iy*width+ix)*4.
					Marshal.Copy( (IntPtr)( (long)bmpData.Scan0 + bmpData.Stride * iy ), imgData, iy * width * 4, width * 4 );
				}
				img.UnlockBits( bmpData );

				Bitmap dest = new Bitmap( width, height, PixelFormat.Format1bppIndexed );
				BitmapData destData = dest.LockBits( new Rectangle( Point.Empty, dest.Size ),
									ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed );
				byte[] buff = new byte[( width + 7 ) / 8];
				for( int iy = 0; iy < height; iy++ )
				{
					for( int ix = 0; ix < width; ix++ )
					{
						// buff is reused for every row, so each byte is cleared when its first
						// pixel is reached; ix=9 lands in byte 1 with mask 0x40.
						if( ix % 8 == 0 ) buff[ix / 8] = 0;
						int p = ( iy * width + ix ) * 4;
						// Format32bppArgb stores bytes in the order blue, green, red, alpha, so
						// p+2 is red and p is blue, and alpha is ignored; GetBrightness gives
						// (max+min)/2 of the channels on a 0 to 1 scale.
						float bright = Color.FromArgb( imgData[p + 2], imgData[p + 1], imgData[p] ).GetBrightness();
						// Example: with level 1.0 the threshold is 0.5, so pure red (255,0,0),
						// whose brightness is 0.5, becomes white, while (100,100,100), about 0.39,
						// stays black.
						if( bright >= 0.5f * level )
						{
							//前景色(白)1
							buff[ix / 8] |= (byte)( 0x80 >> ( ix % 8 ) );
						}
					}
					Marshal.Copy( buff, 0, (IntPtr)( (long)destData.Scan0 + destData.Stride * iy ), buff.Length );
				}
				// Index 0 is black and 1 is white, matching set bits for bright pixels; the
				// palette is edited on a copy and then reassigned, because the Palette getter
				// returns a copy.
				ColorPalette dstPal = dest.Palette;
				dstPal.Entries[0] = Color.Black;
				dstPal.Entries[1] = Color.White;
				dest.Palette = dstPal;
				dest.UnlockBits( destData );
				return dest;
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F5-1", ex );
				return null;
			}
		}

		//------------------------------------------------------------
		//	印刷画像を今日のフォルダに保存
		//------------------------------------------------------------
		public static void Save_Process( bool bMessage )
		{
			try
			{
				Settings.Default.Reload();
				string saveFolder = Settings.Default.SaveFolder;
				if( PrintWindow.PrintImage == null || saveFolder == "" )
				{
					return;
				}

				string dir = Path.Combine( saveFolder, DateTime.Now.ToString( "yyyyMMdd" ) );
				string name = DateTime.Now.ToString( "HHmmss" );
				string path = Path.Combine( dir, name + ".bmp" );
				// If 143005.bmp exists, the loop tries 143005_1.bmp, 143005_2.bmp and so on until
				// a name is free.
				for( int i = 1; File.Exists( path ); i++ )
				{
					path = Path.Combine( dir, name + "_" + i + ".bmp" );
				}

				if( Form1.Check_File( path, 0 ) )
				{
					PrintWindow.PrintImage.Save( path, ImageFormat.Bmp );
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F5-2", ex );
			}
		}
	}
}
