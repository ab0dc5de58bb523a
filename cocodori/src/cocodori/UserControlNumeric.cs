/*
 * A number box of at most three digits with up and down picture buttons. Key presses other than
 * digits and control characters are dropped. Each text change that parses as uint raises TextChg
 * with the value. A left-button release on an arrow raises UpChg or DownChg, and the control
 * itself never changes the number on those clicks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
	/// <summary>
	/// 数値入力（上下ボタン付き）
	/// </summary>
	public class UserControlNumeric : UserControl
	{
		public delegate void UpHandler();
		public delegate void DownHandler();
		public delegate void TextChgHandler( uint num );
		public event UpHandler UpChg;
		public event DownHandler DownChg;
		public event TextChgHandler TextChg;

		private IContainer components = null;
		public TextBox textBox1;
		public Label label1;
		private PictureButton pictureBox1;
		private PictureButton pictureBox2;

		public UserControlNumeric()
		{
			InitializeComponent();
		}

		// 数字以外は入力させない
		private void textBox1_KeyPress( object sender, KeyPressEventArgs e )
		{
			// Control characters such as Backspace are let through so the text can still be
			// edited.
			if( !char.IsDigit( e.KeyChar ) && !char.IsControl( e.KeyChar ) ){
				e.Handled = true;
			}
		}

		private void textBox1_TextChanged( object sender, EventArgs e )
		{
			uint num;
			// Empty text fails TryParse, so nothing is raised. For example, clearing the box then
			// typing "7" raises TextChg(7) only once.
			if( uint.TryParse( textBox1.Text, out num ) && this.TextChg != null ){
				this.TextChg( num );
			}
		}

		private void pictureBox1_MouseUp( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left && this.UpChg != null ){
				this.UpChg();
			}
		}

		private void pictureBox2_MouseUp( object sender, MouseEventArgs e )
		{
			if( e.Button == MouseButtons.Left && this.DownChg != null ){
				this.DownChg();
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
			this.textBox1 = new TextBox();
			this.label1 = new Label();
			this.pictureBox1 = new PictureButton();
			this.pictureBox2 = new PictureButton();
			( (ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			( (ISupportInitialize)( this.pictureBox2 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// textBox1
			// 
			this.textBox1.BorderStyle = BorderStyle.None;
			this.textBox1.Location = new Point( 4, 6 );
			this.textBox1.MaxLength = 3;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size( 36, 16 );
			this.textBox1.TabIndex = 0;
			this.textBox1.TextAlign = HorizontalAlignment.Right;
			this.textBox1.KeyPress += new KeyPressEventHandler( this.textBox1_KeyPress );
			this.textBox1.TextChanged += new EventHandler( this.textBox1_TextChanged );
			// 
			// label1
			// 
			this.label1.Location = new Point( 42, 6 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 22, 16 );
			this.label1.TabIndex = 1;
			// 
			// pictureBox1（上）
			// 
			this.pictureBox1.Location = new Point( 66, 0 );
			this.pictureBox1.MouseNorImage = Properties.Resources.arrow_up_nor;
			this.pictureBox1.MouseOvrImage = Properties.Resources.arrow_up_ovr;
			this.pictureBox1.MousePrsImage = Properties.Resources.arrow_up_prs;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size( 16, 13 );
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseUp += new MouseEventHandler( this.pictureBox1_MouseUp );
			// 
			// pictureBox2（下）
			// 
			this.pictureBox2.Location = new Point( 66, 13 );
			this.pictureBox2.MouseNorImage = Properties.Resources.arrow_down_nor;
			this.pictureBox2.MouseOvrImage = Properties.Resources.arrow_down_ovr;
			this.pictureBox2.MousePrsImage = Properties.Resources.arrow_down_prs;
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size( 16, 13 );
			this.pictureBox2.TabStop = false;
			this.pictureBox2.MouseUp += new MouseEventHandler( this.pictureBox2_MouseUp );
			// 
			// UserControlNumeric
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add( this.textBox1 );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.pictureBox2 );
			this.Name = "UserControlNumeric";
			this.Size = new Size( 82, 26 );
			( (ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			( (ISupportInitialize)( this.pictureBox2 ) ).EndInit();
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
