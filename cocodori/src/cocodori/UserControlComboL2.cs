/*
 * A large drop-down built from a label and an arrow picture placed over a ComboBox. Pressing
 * either one opens the list, and each selection copies the item's text into the label and raises
 * SelIndexChg.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace cocodori
{
	/// <summary>
	/// プルダウン（大）：選んだ項目を label1 に表示する
	/// </summary>
	public class UserControlComboL2 : UserControl
	{
		public delegate void SelectedIndexChangedHandler();
		public event SelectedIndexChangedHandler SelIndexChg;

		private IContainer components = null;
		public ComboBox comboBox1;
		public Label label1;
		public PictureBox pictureBox1;

		public UserControlComboL2()
		{
			InitializeComponent();
		}

		private void comboBox1_SelectedIndexChanged( object sender, EventArgs e )
		{
			// SelectedItem is null when the index is cleared to -1. In that case the label keeps
			// its old text, but SelIndexChg is still raised.
			if( comboBox1.SelectedItem != null ){
				label1.Text = comboBox1.SelectedItem.ToString();
			}
			if( this.SelIndexChg != null ){
				this.SelIndexChg();
			}
		}

		// ラベルか矢印を押したら一覧を開く
		private void DropDown_MouseDown( object sender, MouseEventArgs e )
		{
			// Only the left button opens the list. Other buttons do nothing.
			if( e.Button == MouseButtons.Left ){
				comboBox1.DroppedDown = true;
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
			this.comboBox1 = new ComboBox();
			this.label1 = new Label();
			this.pictureBox1 = new PictureBox();
			( (ISupportInitialize)( this.pictureBox1 ) ).BeginInit();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new Point( 0, 26 );
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size( 186, 20 );
			this.comboBox1.TabIndex = 0;
			this.comboBox1.SelectedIndexChanged += new EventHandler( this.comboBox1_SelectedIndexChanged );
			// 
			// label1
			// 
			this.label1.Image = Properties.Resources.pldn_l_nor;
			this.label1.Location = new Point( 0, 0 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 160, 26 );
			this.label1.TabIndex = 1;
			this.label1.TextAlign = ContentAlignment.MiddleLeft;
			this.label1.MouseDown += new MouseEventHandler( this.DropDown_MouseDown );
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Properties.Resources.pldn_l_nor;
			this.pictureBox1.Location = new Point( 160, 0 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size( 26, 26 );
			this.pictureBox1.TabStop = false;
			this.pictureBox1.MouseDown += new MouseEventHandler( this.DropDown_MouseDown );
			// 
			// UserControlComboL2
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.pictureBox1 );
			this.Controls.Add( this.comboBox1 );
			this.Name = "UserControlComboL2";
			this.Size = new Size( 186, 32 );
			( (ISupportInitialize)( this.pictureBox1 ) ).EndInit();
			this.ResumeLayout( false );
		}
	}
}
