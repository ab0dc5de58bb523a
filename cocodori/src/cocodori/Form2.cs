/*
 * Lets the user drag a rectangle over the image taken from the clipboard and prints that area, or
 * the whole image if no area was chosen. With no image on the clipboard, a Form9 message with Type
 * 1 is shown and the window closes. Printing scales the area to the print width, converts it to 1
 * bit, calls Form5.Save_Process and then shows the PrintWindow dialog, closing this window if that
 * dialog returns OK. When this window closes, a new history window opens only if slots 1 and 5 are
 * the only occupied entries in Form1.FormArray.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
	/// <summary>
	/// キャプチャモード：クリップボードの画面画像から印刷する範囲を選ぶ
	/// </summary>
	public class Form2 : Form
	{
		/// <summary>
		/// A copy of the clipboard image, so later clipboard changes do not affect it; it stays
		/// null if the clipboard held no image.
		/// </summary>
		private Bitmap mCapture = null;
		private Point mStart;
		/// <summary>
		/// The selection in image pixels; it is empty until a drag starts.
		/// </summary>
		private Rectangle mSelect = Rectangle.Empty;
		/// <summary>
		/// True between a left mouse-down on the picture and the next mouse-up.
		/// </summary>
		private bool mDrag = false;

		private Panel panel1;
		private PictureBox pictureBox1;
		private PictureButton pictureBox2;
		private PictureButton pictureBox3;

		public Form2()
		{
			InitializeComponent();
		}

		private void Form2_Load( object sender, EventArgs e )
		{
			try
			{
				Image clip = Clipboard.GetImage();
				if( clip != null )
				{
					mCapture = new Bitmap( clip );
				}

				// The message is shown only if no slot-9 window already exists, but this window
				// closes either way.
				if( mCapture == null )
				{
					//メッセージ
					if( Form1.FormArray[9] == null )
					{
						Form9.Type = 1;
						Form9.Directry = null;
						Form1.FormArray[9] = new Form9();
						Form1.FormArray[9].ShowDialog();
					}
					this.Close();
					return;
				}
				pictureBox1.Image = mCapture;
				// Sizing the picture box to the image makes mouse positions equal image pixel
				// coordinates, and the panel scrolls when the image is larger.
				pictureBox1.Size = mCapture.Size;
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F2-1", ex );
			}
		}

		//------------------------------------------------------------
		//	範囲選択
		//------------------------------------------------------------
		private void pictureBox1_MouseDown( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left )
			{
				mDrag = true;
				mStart = e.Location;
				mSelect = Rectangle.Empty;
				pictureBox1.Invalidate();
			}
		}

		private void pictureBox1_MouseMove( object sender, MouseEventArgs e )
		{
			if( mDrag )
			{
				// Built from the smaller and larger coordinates, so dragging up or left still
				// gives a positive width and height.
				mSelect = Rectangle.FromLTRB( Math.Min( mStart.X, e.X ), Math.Min( mStart.Y, e.Y ),
											Math.Max( mStart.X, e.X ), Math.Max( mStart.Y, e.Y ) );
				// Clipped to the image, so dragging past the edge can never select pixels outside
				// the capture.
				mSelect.Intersect( new Rectangle( Point.Empty, mCapture.Size ) );
				pictureBox1.Invalidate();
			}
		}

		private void pictureBox1_MouseUp( object sender, MouseEventArgs e )
		{
			mDrag = false;
		}

		private void pictureBox1_Paint( object sender, PaintEventArgs e )
		{
			// A click without movement leaves a zero-size selection, and nothing is drawn.
			if( mSelect.Width > 0 && mSelect.Height > 0 )
			{
				using( Pen pen = new Pen( Color.Red, 2 ) )
				{
					e.Graphics.DrawRectangle( pen, mSelect );
				}
			}
		}

		//------------------------------------------------------------
		//	印刷（選んだ範囲、無ければ全体を幅576に）
		//------------------------------------------------------------
		private void pictureBox2_MouseUp( object sender, MouseEventArgs e )
		{
			try
			{
				if( e.Button != MouseButtons.Left || mCapture == null )
				{
					return;
				}
				// A selection 1 pixel wide or tall counts as no selection, and the whole capture
				// is printed.
				Rectangle src = ( mSelect.Width > 1 && mSelect.Height > 1 ) ? mSelect : new Rectangle( Point.Empty, mCapture.Size );
				// For a 200x100 selection and a width of 576, the height is 100*576/200 = 288.
				int height = Math.Max( 1, src.Height * (int)PrintClass.MAX_PRINTWIDTH / src.Width );
				using( Bitmap scaled = new Bitmap( (int)PrintClass.MAX_PRINTWIDTH, height ) )
				{
					using( Graphics g = Graphics.FromImage( scaled ) )
					{
						g.Clear( Color.White );
						// This overload crops src from the capture and stretches it to fill the
						// scaled bitmap.
						g.DrawImage( mCapture, new Rectangle( 0, 0, scaled.Width, scaled.Height ), src, GraphicsUnit.Pixel );
					}
					PrintWindow.PrintImage = Form5.Create1bppImage( scaled, 1.0f );
				}
				PrintWindow.ThermalPaper = Form6.Get_ThermalPaper();
				PrintWindow.PrintNum = 1;

				//画像を保存
				Form5.Save_Process( false );

				PrintWindow.Instance.ShowDialog();

				// Any other result keeps the window open, so the selection can be changed and
				// printed again.
				if( PrintWindow.Result == DialogResult.OK )
				{
					this.Close();
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F2-2", ex );
			}
		}

		//------------------------------------------------------------
		//	閉じるボタン
		//------------------------------------------------------------
		private void pictureBox3_MouseUp( object sender, MouseEventArgs e )
		{
			try
			{
				if( e.Button == MouseButtons.Left )
				{
					this.Close();
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F2-3", ex );
			}
		}

		//------------------------------------------------------------
		//	閉じられた（Form7_FormClosed と同じく履歴に戻る）
		//------------------------------------------------------------
		private void Form2_FormClosed( object sender, FormClosedEventArgs e )
		{
			try
			{
				// Any occupied slot other than 1 and 5 means another screen is still open, and no
				// history window is opened.
				for( int i = 0; i < 10; i++ )
				{
					if( Form1.FormArray[i] != null )
					{
						if( i != 5 && i != 1 )
							return;
					}
				}
				Form1.FormArray[0] = new Form1();
				Form1.FormArray[0].Show();
				Form6.ReqActiveWindows( Form1.FormArray[0] );
				// Slot 1 is cleared only when the history window is reopened.
				Form1.FormArray[1] = null;
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F2-4", ex );
			}
		}

		private void InitializeComponent()
		{
			this.panel1 = new Panel();
			this.pictureBox1 = new PictureBox();
			this.pictureBox2 = new PictureButton();
			this.pictureBox3 = new PictureButton();
			this.panel1.SuspendLayout();
			( (ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			( (ISupportInitialize)( this.pictureBox2 ) ).BeginInit();
			( (ISupportInitialize)( this.pictureBox3 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.AutoScroll = true;
			this.panel1.Controls.Add( this.pictureBox1 );
			this.panel1.Location = new Point( 0, 0 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size( 800, 520 );
			// 
			// pictureBox1
			// 
			this.pictureBox1.Cursor = new Cursor( Properties.Resources.cursol.GetHicon() );
			this.pictureBox1.Location = new Point( 0, 0 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.MouseDown += new MouseEventHandler( this.pictureBox1_MouseDown );
			this.pictureBox1.MouseMove += new MouseEventHandler( this.pictureBox1_MouseMove );
			this.pictureBox1.MouseUp += new MouseEventHandler( this.pictureBox1_MouseUp );
			this.pictureBox1.Paint += new PaintEventHandler( this.pictureBox1_Paint );
			// 
			// pictureBox2（印刷）
			// 
			this.pictureBox2.Location = new Point( 610, 530 );
			this.pictureBox2.MouseNorImage = Properties.Resources.btn_print1_nor;
			this.pictureBox2.MouseOvrImage = Properties.Resources.btn_print1_ovr;
			this.pictureBox2.MousePrsImage = Properties.Resources.btn_print1_prs;
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size( 82, 30 );
			this.pictureBox2.MouseUp += new MouseEventHandler( this.pictureBox2_MouseUp );
			// 
			// pictureBox3（閉じる）
			// 
			this.pictureBox3.Location = new Point( 704, 530 );
			this.pictureBox3.MouseNorImage = Properties.Resources.btn_tojiru_nor;
			this.pictureBox3.MouseOvrImage = Properties.Resources.btn_tojiru_ovr;
			this.pictureBox3.MousePrsImage = Properties.Resources.btn_tojiru_prs;
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new Size( 82, 30 );
			this.pictureBox3.MouseUp += new MouseEventHandler( this.pictureBox3_MouseUp );
			// 
			// Form2
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size( 800, 570 );
			this.Controls.Add( this.panel1 );
			this.Controls.Add( this.pictureBox2 );
			this.Controls.Add( this.pictureBox3 );
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = Properties.Resources.apli_icon2_no16;
			this.MaximizeBox = false;
			this.Name = "Form2";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "キャプチャモード";
			this.FormClosed += new FormClosedEventHandler( this.Form2_FormClosed );
			this.Load += new EventHandler( this.Form2_Load );
			this.panel1.ResumeLayout( false );
			( (ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			( (ISupportInitialize)( this.pictureBox2 ) ).EndInit();
			( (ISupportInitialize)( this.pictureBox3 ) ).EndInit();
			this.ResumeLayout( false );
		}
	}
}
