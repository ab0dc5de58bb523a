/*
 * A two-position toggle drawn as a 36x16 image: mPos holds the side (0 left, any other value
 * right), hover swaps in the highlighted image, and a left-button press flips the side, shows the
 * pressed image and reports the new position through ModeChg.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
	public class UserControlTgl : UserControl
	{
		public delegate void ModeHandler( int pos );
		public event ModeHandler ModeChg;

		private IContainer components = null;
		private PictureBox pictureBox1;

		/// <summary>
		/// Starts at 1 to match the right-side image set in InitializeComponent.
		/// </summary>
		private int mPos = 1;

		public UserControlTgl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Write-only; it changes the image and position without raising ModeChg, and a nonzero
		/// value is stored as given, so the next press sets 0.
		/// </summary>
		public int IconChg
		{
			set
			{
				if( value == 0 ){
					pictureBox1.Image = Properties.Resources.tgl_left_nor;
				}
				else{
					pictureBox1.Image = Properties.Resources.tgl_right_nor;
				}
				this.mPos = value;
			}
		}

		private void pictureBox1_MouseEnter(object sender, EventArgs e)
		{
			if( this.mPos == 0 ){
				pictureBox1.Image = Properties.Resources.tgl_left_ovr;
			}
			else{
				pictureBox1.Image = Properties.Resources.tgl_right_ovr;
			}
		}

		private void pictureBox1_MouseLeave(object sender, EventArgs e)
		{
			if( this.mPos == 0 ){
				pictureBox1.Image = Properties.Resources.tgl_left_nor;
			}
			else{
				pictureBox1.Image = Properties.Resources.tgl_right_nor;
			}
		}

		private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Left ){
				if( this.mPos == 0 ){
					this.mPos = 1;
					pictureBox1.Image = Properties.Resources.tgl_right_prs;
				}
				else{
					this.mPos = 0;
					pictureBox1.Image = Properties.Resources.tgl_left_prs;
				}

				// With no subscriber the toggle still flips.
				if( this.ModeChg != null ){
					this.ModeChg( this.mPos );
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ){
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new PictureBox();
			( (ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Properties.Resources.tgl_right_nor;
			this.pictureBox1.Location = new Point( 0, 0 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size( 36, 16 );
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseDown += new MouseEventHandler( this.pictureBox1_MouseDown );
			this.pictureBox1.MouseEnter += new EventHandler( this.pictureBox1_MouseEnter );
			this.pictureBox1.MouseLeave += new EventHandler( this.pictureBox1_MouseLeave );
			// 
			// UserControlTgl
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.Control;
			this.Controls.Add( this.pictureBox1 );
			this.Name = "UserControlTgl";
			this.Size = new Size( 36, 16 );
			( (ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );
		}
	}
}
