/*
 * Provides three public picture boxes that serve as drawing surfaces; pictureBox4 carries a
 * template image and takes that image's size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
	/// <summary>
	/// 印刷イメージ作成用の作業フォーム（表示しない）
	/// pictureBox4 はショットノートのテンプレート
	/// </summary>
	public class Form_debug : Form
	{
		public PictureBox pictureBox1;
		public PictureBox pictureBox2;
		public PictureBox pictureBox4;

		public Form_debug()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.pictureBox1 = new PictureBox();
			this.pictureBox2 = new PictureBox();
			this.pictureBox4 = new PictureBox();
			( (ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			( (ISupportInitialize)( this.pictureBox2 ) ).BeginInit();
			( (ISupportInitialize)( this.pictureBox4 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new Point( 12, 36 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size( 576, 1888 );
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new Point( 0, 0 );
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size( 600, 2000 );
			// 
			// pictureBox4
			// 
			this.pictureBox4.BackgroundImage = Properties.Resources.cocodori_SHOTNOTE;
			this.pictureBox4.Location = new Point( 0, 0 );
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = this.pictureBox4.BackgroundImage.Size;
			// 
			// Form_debug
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.pictureBox2 );
			this.Controls.Add( this.pictureBox4 );
			this.Name = "Form_debug";
			this.ShowInTaskbar = false;
			( (ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			( (ISupportInitialize)( this.pictureBox2 ) ).EndInit();
			( (ISupportInitialize)( this.pictureBox4 ) ).EndInit();
			this.ResumeLayout( false );
		}
	}
}
