/*
 * Shows the history window: the date folders under the configured save folder, newest first, and
 * the files in whichever folder is selected. Selecting a folder stores its path in the settings,
 * so the next opening of this window reselects it. Opening a .txt file closes this window and the
 * slot-5 window and shows a Form7 preview in slot 6. Opening a .bmp, .png or .jpg file scales it
 * to the print width, converts it with Form5.Create1bppImage and shows the PrintWindow dialog. The
 * static FormArray holds the open windows by fixed slot and is shared with the other screens.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using cocodori.Properties;

namespace cocodori
{
	/// <summary>
	/// 履歴画面：保存先の日付フォルダとそのファイルを一覧する
	/// </summary>
	public class Form1 : Form
	{
		// 画面の配列（0:履歴 1:キャプチャ 5:設定 6:テキストプレビュー 9:メッセージ）
		public static Form[] FormArray = new Form[10];
		public static bool InitForm1 = false;
		/// <summary>
		/// Set to false at the start of each Check_File call and to true only when that check
		/// throws.
		/// </summary>
		public static bool mErrMsg = false;

		private ListBox listBox1;
		private ListBox listBox2;
		private Button button1;
		private Button button2;

		public Form1()
		{
			InitializeComponent();
			LoadFolderList();
		}

		//------------------------------------------------------------
		//	選んだフォルダを覚える
		//------------------------------------------------------------
		public static void SelectFolderNameSave( string dir )
		{
			Settings.Default.SelectFolder = dir;
			Settings.Default.Save();
		}

		//------------------------------------------------------------
		//	書き込み確認（フォルダが無ければ作る）
		//------------------------------------------------------------
		public static bool Check_File( string path, int kind )
		{
			// The folder is created if needed, then a temporary file is written and deleted in it,
			// so success means the folder can be written to; any exception, including a path with
			// no directory part, returns false.
			mErrMsg = false;
			try
			{
				string dir = Path.GetDirectoryName( path );
				Directory.CreateDirectory( dir );
				string test = Path.Combine( dir, "~cocodori.tmp" );
				File.WriteAllText( test, "" );
				File.Delete( test );
				return true;
			}
			catch( Exception )
			{
				mErrMsg = true;
				return false;
			}
		}

		//------------------------------------------------------------
		//	日付フォルダの一覧（新しい順）
		//------------------------------------------------------------
		private void LoadFolderList()
		{
			// Reloaded so that a SaveFolder changed elsewhere since startup is used.
			Settings.Default.Reload();
			string saveFolder = Settings.Default.SaveFolder;
			listBox1.Items.Clear();
			// An empty or missing save folder leaves both lists empty.
			if( saveFolder == "" || !Directory.Exists( saveFolder ) )
			{
				return;
			}
			string[] dirs = Directory.GetDirectories( saveFolder );
			// Reversing an ascending sort puts the largest name first, so with names like 20240105
			// and 20240212 the later date comes first.
			Array.Sort( dirs );
			Array.Reverse( dirs );
			foreach( string dir in dirs )
			{
				listBox1.Items.Add( Path.GetFileName( dir ) );
			}
			// Matching is by last path segment only; if the stored folder is gone, the first entry
			// is selected, and with no folders nothing is.
			int idx = listBox1.Items.IndexOf( Path.GetFileName( Settings.Default.SelectFolder ) );
			listBox1.SelectedIndex = ( idx >= 0 ) ? idx : ( listBox1.Items.Count > 0 ? 0 : -1 );
		}

		private string SelectedDir()
		{
			// Callers must check that a folder is selected first, since SelectedItem is
			// dereferenced.
			return Path.Combine( Settings.Default.SaveFolder, listBox1.SelectedItem.ToString() );
		}

		private void listBox1_SelectedIndexChanged( object sender, EventArgs e )
		{
			try
			{
				listBox2.Items.Clear();
				if( listBox1.SelectedItem == null )
				{
					return;
				}
				// Each selection change is saved to the settings file at once.
				SelectFolderNameSave( SelectedDir() );
				string[] files = Directory.GetFiles( SelectedDir() );
				Array.Sort( files );
				foreach( string file in files )
				{
					listBox2.Items.Add( Path.GetFileName( file ) );
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F1-1", ex );
			}
		}

		//------------------------------------------------------------
		//	開く（テキストはプレビュー、画像は印刷）
		//------------------------------------------------------------
		private void OpenFile()
		{
			if( listBox1.SelectedItem == null || listBox2.SelectedItem == null )
			{
				return;
			}
			string path = Path.Combine( SelectedDir(), listBox2.SelectedItem.ToString() );
			// Lowercased so that .PNG or .TXT match too.
			string ext = Path.GetExtension( path ).ToLower();
			if( ext == ".txt" )
			{
				Form7.ReadText = File.ReadAllText( path );

				// The slot is cleared before Close, so Form1_FormClosed does not match this window
				// against it.
				FormArray[0] = null;
				this.Close();
				if( FormArray[5] != null )
				{
					FormArray[5].Close();
					FormArray[5] = null;
				}
				FormArray[6] = new Form7();
				FormArray[6].Show();
			}
			else if( ext == ".bmp" || ext == ".png" || ext == ".jpg" )
			{
				// Height keeps the aspect ratio and is multiplied before dividing: with a width of
				// 576, a 1000x500 image gives 500*576/1000 = 288; Math.Max keeps a very wide image
				// at height 1 rather than 0.
				using( Bitmap src = new Bitmap( path ) )
				using( Bitmap scaled = new Bitmap( (int)PrintClass.MAX_PRINTWIDTH, Math.Max( 1, src.Height * (int)PrintClass.MAX_PRINTWIDTH / src.Width ) ) )
				{
					using( Graphics g = Graphics.FromImage( scaled ) )
					{
						g.Clear( Color.White );
						g.DrawImage( src, 0, 0, scaled.Width, scaled.Height );
					}
					// The scaled bitmap is drawn on white so transparent areas print as blank
					// before the 1-bit conversion.
					PrintWindow.PrintImage = Form5.Create1bppImage( scaled, 1.0f );
				}
				PrintWindow.ThermalPaper = Form6.Get_ThermalPaper();
				PrintWindow.PrintNum = 1;
				PrintWindow.Instance.ShowDialog();
			}
		}

		private void button1_Click( object sender, EventArgs e )
		{
			try
			{
				OpenFile();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F1-2", ex );
			}
		}

		private void listBox2_DoubleClick( object sender, EventArgs e )
		{
			try
			{
				OpenFile();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F1-3", ex );
			}
		}

		private void button2_Click( object sender, EventArgs e )
		{
			try
			{
				this.Close();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F1-4", ex );
			}
		}

		private void Form1_FormClosed( object sender, FormClosedEventArgs e )
		{
			// The slot is cleared only if it still refers to this instance, so a newer history
			// window stored there is left alone.
			if( FormArray[0] == this )
			{
				FormArray[0] = null;
			}
		}

		private void InitializeComponent()
		{
			this.listBox1 = new ListBox();
			this.listBox2 = new ListBox();
			this.button1 = new Button();
			this.button2 = new Button();
			this.SuspendLayout();
			// 
			// listBox1（日付フォルダ）
			// 
			this.listBox1.Location = new Point( 8, 8 );
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new Size( 140, 300 );
			this.listBox1.SelectedIndexChanged += new EventHandler( this.listBox1_SelectedIndexChanged );
			// 
			// listBox2（ファイル）
			// 
			this.listBox2.Location = new Point( 156, 8 );
			this.listBox2.Name = "listBox2";
			this.listBox2.Size = new Size( 260, 300 );
			this.listBox2.DoubleClick += new EventHandler( this.listBox2_DoubleClick );
			// 
			// button1
			// 
			this.button1.Location = new Point( 242, 316 );
			this.button1.Name = "button1";
			this.button1.Size = new Size( 82, 30 );
			this.button1.Text = "開く";
			this.button1.Click += new EventHandler( this.button1_Click );
			// 
			// button2
			// 
			this.button2.Location = new Point( 334, 316 );
			this.button2.Name = "button2";
			this.button2.Size = new Size( 82, 30 );
			this.button2.Text = "閉じる";
			this.button2.Click += new EventHandler( this.button2_Click );
			// 
			// Form1
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size( 424, 354 );
			this.Controls.Add( this.listBox1 );
			this.Controls.Add( this.listBox2 );
			this.Controls.Add( this.button1 );
			this.Controls.Add( this.button2 );
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = Properties.Resources.apli_icon2_no16;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "履歴";
			this.FormClosed += new FormClosedEventHandler( this.Form1_FormClosed );
			this.ResumeLayout( false );
		}
	}
}
