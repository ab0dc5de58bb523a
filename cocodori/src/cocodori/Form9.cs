/*
 * Shows a small topmost alert whose text the constructor picks from the static Type and Directry
 * fields, so callers must set both before creating the form. Type 1 gives the
 * no-printable-clipboard message, Type 2 shows the folder followed by a resource string, and any
 * other value leaves the label empty. Closing the form clears slot 9 of Form1.FormArray.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
	/// <summary>
	/// メッセージ画面
	/// Type 1:クリップボードに印刷できるものがない　Type 2:フォルダ Directry に書き込めない
	/// </summary>
	public class Form9 : Form
	{
		public static int Type = 0;
		public static string Directry = null;

		private PictureBox pictureBox1;
		private Label label1;
		private Button button1;

		public Form9()
		{
			InitializeComponent();

			if( Type == 1 ){
				label1.Text = "クリップボードに印刷できるデータがありません。";
			}
			else if( Type == 2 ){
				label1.Text = Directry + Environment.NewLine + Properties.Resources.String_Sharing;
			}
		}

		private void button1_Click( object sender, EventArgs e )
		{
			try
			{
				this.Close();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F9-1", ex );
			}
		}

		private void Form9_FormClosed( object sender, FormClosedEventArgs e )
		{
			try
			{
				Form1.FormArray[9] = null;
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F9-2", ex );
			}
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new PictureBox();
			this.label1 = new Label();
			this.button1 = new Button();
			( (ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Properties.Resources.icn_alert1;
			this.pictureBox1.Location = new Point( 16, 20 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size( 32, 32 );
			this.pictureBox1.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new Point( 60, 16 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 300, 48 );
			// 
			// button1
			// 
			this.button1.Location = new Point( 150, 76 );
			this.button1.Name = "button1";
			this.button1.Size = new Size( 82, 30 );
			this.button1.TabIndex = 0;
			this.button1.Text = "OK";
			this.button1.Click += new EventHandler( this.button1_Click );
			// 
			// Form9
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size( 380, 120 );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.button1 );
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form9";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Cocodori";
			this.TopMost = true;
			this.FormClosed += new FormClosedEventHandler( this.Form9_FormClosed );
			( (ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );
		}
	}
}
