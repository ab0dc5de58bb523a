/*
 * Sends a 1-bit image to the printer and shows the progress. Callers set the static PrintImage,
 * ThermalPaper and PrintNum, then show the single Instance. When the window becomes visible it
 * builds the print parameters and data buffer, starts the job and starts a 100 ms timer. Each tick
 * updates the progress bar from the PrintClass status; once printing ends, it picks the outcome
 * message and sets Result to OK only on success. The form refuses to close while the timer runs,
 * and Close becomes usable after EndPrint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using cocodori.Properties;

namespace cocodori
{
	/// <summary>
	/// 印刷画面：PrintImage（1bpp、幅576）を PrintNum 部印刷して、状況を表示する
	/// </summary>
	public class PrintWindow : Form
	{
		// 1回のデータ転送の最大行数（72byte * 910 = 65520 が UInt16 に収まる）
		private const uint PRINT_LINES = 910;

		private static PrintWindow mInstance = null;
		public static Bitmap PrintImage = null;
		internal static PrintClass.PRINT_MEDIA ThermalPaper;
		public static uint PrintNum = 1;
		public static DialogResult Result = DialogResult.Cancel;

		private bool mStop = false;
		private IContainer components;
		private Label label1;
		private ProgressBar progressBar1;
		private Button button1;
		private Button button2;
		private Timer timer1;

		public static PrintWindow Instance
		{
			get
			{
				// A fresh window replaces one that has been disposed, so callers can always use
				// Instance.
				if( mInstance == null || mInstance.IsDisposed )
				{
					mInstance = new PrintWindow();
				}
				return mInstance;
			}
		}

		public PrintWindow()
		{
			InitializeComponent();
		}

		//------------------------------------------------------------
		//	表示されたら印刷開始
		//------------------------------------------------------------
		private void PrintWindow_VisibleChanged( object sender, EventArgs e )
		{
			try
			{
				if( !this.Visible )
				{
					return;
				}
				// Per-show state is reset here because the same instance can be shown again.
				Result = DialogResult.Cancel;
				mStop = false;
				progressBar1.Value = 0;
				button1.Enabled = true;
				button2.Enabled = false;

				// Without a connected device or an image, the job ends at once with the
				// not-connected message.
				if( !DeviceManagement.IsDeviceConnect || PrintImage == null )
				{
					EndPrint( Resources.String_DeviceNotConnect );
					return;
				}

				PrintClass.PRINTPRAM pram = new PrintClass.PRINTPRAM();
				pram.PrintEnergy = ThermalPaper.PrintEnergy;
				pram.PrintEnergy2 = ThermalPaper.PrintEnergy2;
				pram.Tempfactor = ThermalPaper.Tempfactor;
				pram.Tempfactor2 = ThermalPaper.Tempfactor2;
				pram.Roller = ThermalPaper.Roller;
				// Width is the printer's full width, not the image width; Height is the image's
				// row count, and Lines caps the rows in each transfer.
				pram.Width = (UInt16)PrintClass.MAX_PRINTWIDTH;
				pram.Height = (uint)PrintImage.Height;
				pram.Copies = PrintNum;
				pram.Stride = PrintClass.PRINTWIDTHBYTE;
				pram.Lines = PRINT_LINES;
				pram.Buffer = GetPrintBuffer( PrintImage );

				label1.Text = Resources.String_NowPrinting;
				PrintClass.SetWatchStatus = true;
				if( !PrintClass.PrintStart( ref pram ) )
				{
					EndPrint( Resources.String_DeviceNotConnect );
					return;
				}
				timer1.Start();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "PW-1", ex );
			}
		}

		//------------------------------------------------------------
		//	1bpp画像を印刷データに（黒=1）
		//------------------------------------------------------------
		private static byte[] GetPrintBuffer( Bitmap img )
		{
			int stride = (int)PrintClass.PRINTWIDTHBYTE;
			byte[] buffer = new byte[stride * img.Height];
			BitmapData data = img.LockBits( new Rectangle( Point.Empty, img.Size ), ImageLockMode.ReadOnly, PixelFormat.Format1bppIndexed );
			// At most one printer row of bytes is taken per image row, so a 576-pixel-wide image
			// gives 72 bytes; wider images are cut, and narrower ones leave the rest of the row
			// zero.
			int width = Math.Min( stride, ( img.Width + 7 ) / 8 );
			byte[] row = new byte[width];
			for( int iy = 0; iy < img.Height; iy++ )
			{
				Marshal.Copy( (IntPtr)( (long)data.Scan0 + data.Stride * iy ), row, 0, width );
				for( int ix = 0; ix < width; ix++ )
				{
					// パレット 0:黒 1:白 を反転する
					buffer[iy * stride + ix] = (byte)~row[ix];
				}
			}
			img.UnlockBits( data );
			return buffer;
		}

		//------------------------------------------------------------
		//	印刷状況の監視
		//------------------------------------------------------------
		private void timer1_Tick( object sender, EventArgs e )
		{
			try
			{
				PrintClass.INTERNALSTATUS status = PrintClass.GetInternalStatus;
				if( status.TotalLines > 0 )
				{
					// Percentage of lines transferred, capped at 100; 455 of 910 lines gives 50.
					progressBar1.Value = (int)Math.Min( 100, status.TransferedLines * 100 / status.TotalLines );
				}

				// Nothing else happens until the printer reports that the job has finished.
				if( PrintClass.IsPrinting )
				{
					return;
				}

				// The first matching condition gives the message, so a user stop is reported ahead
				// of any device state.
				if( mStop )
				{
					EndPrint( Resources.String_PrintStoped );
				}
				else if( !PrintClass.IsStatusEnable )
				{
					EndPrint( Resources.String_DeviceNotConnect );
				}
				else if( PrintClass.IsCoverOpen )
				{
					EndPrint( Resources.String_DoorOpen );
				}
				else if( !PrintClass.IsPaper )
				{
					EndPrint( Resources.String_PaperEmpty );
				}
				else if( PrintClass.IsOverHeat )
				{
					EndPrint( Resources.String_OverHeat );
				}
				else
				{
					progressBar1.Value = 100;
					Result = DialogResult.OK;
					EndPrint( Resources.String_PrintComplete );
				}
			}
			catch( Exception ex )
			{
				// The timer is stopped before reporting so the error is not raised again on every
				// tick.
				timer1.Stop();
				Form0.ErrCodeMessage( "PW-2", ex );
			}
		}

		private void EndPrint( string message )
		{
			// Stopping the timer is what lets the form close, and the buttons swap so that only
			// Close can be used.
			timer1.Stop();
			label1.Text = message;
			button1.Enabled = false;
			button2.Enabled = true;
		}

		//------------------------------------------------------------
		//	中止
		//------------------------------------------------------------
		private void button1_Click( object sender, EventArgs e )
		{
			try
			{
				// 印刷が終わっていれば何もしない
				if( !PrintClass.IsPrinting )
				{
					return;
				}
				// mStop is set before PrintStop so the tick that sees printing end reports a user
				// stop.
				mStop = true;
				label1.Text = Resources.String_NowPrintStoping;
				PrintClass.PrintStop();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "PW-3", ex );
			}
		}

		//------------------------------------------------------------
		//	閉じる
		//------------------------------------------------------------
		private void button2_Click( object sender, EventArgs e )
		{
			try
			{
				this.Close();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "PW-4", ex );
			}
		}

		// 印刷中は閉じない
		private void PrintWindow_FormClosing( object sender, FormClosingEventArgs e )
		{
			// The form has no control box, so this blocks close requests while a job is still
			// being watched.
			if( timer1.Enabled )
			{
				e.Cancel = true;
			}
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.label1 = new Label();
			this.progressBar1 = new ProgressBar();
			this.button1 = new Button();
			this.button2 = new Button();
			this.timer1 = new Timer( this.components );
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new Point( 16, 16 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 328, 24 );
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new Point( 16, 48 );
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new Size( 328, 20 );
			// 
			// button1
			// 
			this.button1.Location = new Point( 92, 84 );
			this.button1.Name = "button1";
			this.button1.Size = new Size( 82, 30 );
			this.button1.TabIndex = 0;
			this.button1.Text = "中止";
			this.button1.Click += new EventHandler( this.button1_Click );
			// 
			// button2
			// 
			this.button2.Location = new Point( 186, 84 );
			this.button2.Name = "button2";
			this.button2.Size = new Size( 82, 30 );
			this.button2.TabIndex = 1;
			this.button2.Text = "閉じる";
			this.button2.Click += new EventHandler( this.button2_Click );
			// 
			// timer1
			// 
			this.timer1.Interval = 100;
			this.timer1.Tick += new EventHandler( this.timer1_Tick );
			// 
			// PrintWindow
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size( 360, 128 );
			this.ControlBox = false;
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.progressBar1 );
			this.Controls.Add( this.button1 );
			this.Controls.Add( this.button2 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "PrintWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "印刷";
			this.FormClosing += new FormClosingEventHandler( this.PrintWindow_FormClosing );
			this.VisibleChanged += new EventHandler( this.PrintWindow_VisibleChanged );
			this.ResumeLayout( false );
		}
	}
}
