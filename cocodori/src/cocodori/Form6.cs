/*
 * Holds the settings dialog and the static helpers that other screens call. LoadSetting copies the
 * stored settings into the controls. Any control change writes every value back through
 * Setting_Changed, which then applies side effects for the startup shortcut, paper, blank-line and
 * hotkey options. The static helpers read Settings.Default for the save folder, paper and favorite
 * URL; they build dated save paths, create or delete the startup shortcut, and compare the running
 * version with one fetched from a URL. A close by the user only hides the dialog, and TabInfo
 * picks the page shown the next time it appears.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Windows.Forms;
using cocodori.Properties;

namespace cocodori
{
	/// <summary>
	/// 設定・製品情報画面
	/// （他の画面から使う共通関数も本クラスに置く）
	/// </summary>
	public class Form6 : Form
	{
		public enum GRAY_METHOD { TO_GRAY }
		public enum PATHTYPE { DIR_TXT }
		public enum VERSION_METHOD { STARTUP, MANUAL }

		// 表示するページ（0:一般 1:ホットキー 2:保存先 3:製品情報）
		public static int TabInfo = 0;

		// ホットキーの選択肢（Form0.HotKeySet の 0～6 の順）
		private static readonly string[] HotKeyNames = new string[] {
			"PrintScreen", "Ctrl + PrintScreen", "Alt + PrintScreen", "Shift + PrintScreen",
			"Pause", "Alt + Pause", "Shift + Pause" };

		/// <summary>
		/// Set while LoadSetting fills the controls, so the change events it raises do not write
		/// partly loaded values back to the settings.
		/// </summary>
		private bool mLoading = false;
		private TabControl tabControl1;
		private CheckBox checkBox1;
		private ComboBox comboBox1;
		private CheckBox checkBox2;
		private TextBox textBox1;
		private ComboBox comboBox2;
		private ComboBox comboBox3;
		private TextBox textBox2;
		private Button button1;
		private CheckBox checkBox3;
		private CheckBox checkBox4;
		private CheckBox checkBox5;
		private Label label1;
		private Label label2;
		private Button button2;
		private Button button3;

		public Form6()
		{
			InitializeComponent();
			LoadSetting();
		}

		#region 共通関数

		public static bool GetSettingStatus()
		{
			// FormArray[5] is checked for null before Visible is read, so a settings screen that
			// was never opened reports false.
			return ( Form1.FormArray[5] != null ) && Form1.FormArray[5].Visible;
		}

		// 表示中の画面を元のサイズに戻して前面に出す（隠している画面は出さない）
		public static void ReqActiveWindows( Form frm )
		{
			// Null or hidden forms are skipped, so this never makes a hidden screen appear;
			// minimized ones are restored before being brought forward.
			if( frm == null || !frm.Visible )
			{
				return;
			}
			if( frm.WindowState == FormWindowState.Minimized )
			{
				frm.WindowState = FormWindowState.Normal;
			}
			frm.BringToFront();
			frm.Activate();
		}

		// 空行を詰めるかどうか
		public static bool SpaceCheck
		{
			get { return Settings.Default.SpaceCheck; }
		}

		internal static PrintClass.PRINT_MEDIA Get_ThermalPaper()
		{
			int idx = Settings.Default.ThermalPaper;
			// An index outside MediaList falls back to the first entry; with three media and a
			// stored value of 5, entry 0 is returned.
			if( idx < 0 || idx >= PrintClass.MediaList.Count )
			{
				idx = 0;
			}
			return PrintClass.MediaList[idx];
		}

		public static string GetThermalPaper()
		{
			return "印刷紙：" + Get_ThermalPaper().MediaType;
		}

		public static bool CheckComboBoxLimit( ComboBox cb )
		{
			// True only when an item is selected; SelectedIndex is -1 when nothing is chosen.
			return ( cb.SelectedIndex >= 0 ) && ( cb.SelectedIndex < cb.Items.Count );
		}

		public static void ChageGrayIcon( GRAY_METHOD method, PictureBox pb, Image img )
		{
			if( method == GRAY_METHOD.TO_GRAY )
			{
				Bitmap gray = new Bitmap( img.Width, img.Height );
				using( Graphics g = Graphics.FromImage( gray ) )
				{
					// Rows of a GDI+ color matrix are the input channels, so each output red,
					// green and blue becomes 0.299R + 0.587G + 0.114B and alpha passes through;
					// pure red 255 becomes about 76 on every channel.
					ColorMatrix cm = new ColorMatrix( new float[][] {
						new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
						new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
						new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
						new float[] { 0, 0, 0, 1, 0 },
						new float[] { 0, 0, 0, 0, 1 } } );
					ImageAttributes ia = new ImageAttributes();
					ia.SetColorMatrix( cm );
					g.DrawImage( img, new Rectangle( 0, 0, img.Width, img.Height ), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia );
				}
				pb.Image = gray;
			}
		}

		// お気に入りURLをブラウザで開く
		public static void LoadMyFavorite()
		{
			Settings.Default.Reload();
			string url = Settings.Default.MyFavoriteUrl;
			if( url == "" )
			{
				return;
			}
			// A non-empty URL is passed straight to Process.Start, which opens it through the
			// shell.
			Process.Start( url );
		}

		//------------------------------------------------------------
		//	保存ファイル名（今日のフォルダ、時刻の名前）
		//------------------------------------------------------------
		public static bool GetSaveFolderPath( PATHTYPE type, ref string txt, ref string json, ref bool nameCount, ref string img )
		{
			Settings.Default.Reload();
			string saveFolder = Settings.Default.SaveFolder;
			// An empty save folder returns false and leaves every ref argument unchanged.
			if( saveFolder == "" )
			{
				return false;
			}

			DateTime now = DateTime.Now;
			string dir = Path.Combine( saveFolder, now.ToString( "yyyyMMdd" ) );
			string name = now.ToString( "HHmmss" );
			string path = Path.Combine( dir, name );
			nameCount = false;
			// 同じ名前があれば _1, _2… を付ける
			for( int i = 1; File.Exists( path + ".txt" ) || File.Exists( path + ".json" ) || File.Exists( path + ".bmp" ); i++ )
			{
				path = Path.Combine( dir, name + "_" + i );
				nameCount = true;
			}

			// Any kind that is switched off in settings gets an empty path; the date folder is not
			// created here.
			txt = Settings.Default.SaveText ? path + ".txt" : "";
			json = Settings.Default.SaveJson ? path + ".json" : "";
			img = Settings.Default.SaveImage ? path + ".bmp" : "";
			return true;
		}

		public static void FirstSharingPath()
		{
			ChkFileDispKind();
		}

		//------------------------------------------------------------
		//	保存先が無ければ ピクチャ（無ければデスクトップ）\Cocodori にする
		//------------------------------------------------------------
		public static void ChkFileDispKind()
		{
			try
			{
				string saveFolder = Settings.Default.SaveFolder;
				// An existing folder is kept; an empty or missing one is replaced.
				if( saveFolder != "" && Directory.Exists( saveFolder ) )
				{
					return;
				}
				string root = Environment.GetFolderPath( Environment.SpecialFolder.MyPictures );
				// GetFolderPath returns an empty string when the special folder is unavailable,
				// and the desktop is used instead.
				if( root == "" || !Directory.Exists( root ) )
				{
					root = Environment.GetFolderPath( Environment.SpecialFolder.Desktop );
				}
				saveFolder = Path.Combine( root, "Cocodori" );
				// CreateDirectory does nothing if the folder already exists, and the chosen path
				// is saved so later calls keep it.
				Directory.CreateDirectory( saveFolder );
				Settings.Default.SaveFolder = saveFolder;
				Settings.Default.Save();
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F6-1", ex );
			}
		}

		//------------------------------------------------------------
		//	スタートアップのショートカット
		//------------------------------------------------------------
		public static void autoStartUp( bool start )
		{
			try
			{
				string sLinkPath = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.Startup ), "cocodori.lnk" );
				if( start )
				{
					// The WScript.Shell COM object is created late-bound from its ProgID; the
					// shortcut starts this executable with the TASK start-up argument.
					Type t = Type.GetTypeFromProgID( "WScript.Shell" );
					dynamic shell = Activator.CreateInstance( t );
					IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut( sLinkPath );
					shortcut.TargetPath = Application.ExecutablePath;
					shortcut.Arguments = Program.ARGSARRAY[(int)Program.STARTUP.TASK];
					shortcut.WorkingDirectory = Application.StartupPath;
					shortcut.Save();
				}
				else if( File.Exists( sLinkPath ) )
				{
					File.Delete( sLinkPath );
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F6-2", ex );
			}
		}

		//------------------------------------------------------------
		//	最新バージョンの確認
		//------------------------------------------------------------
		public static void CheckUpdateSequence( VERSION_METHOD method )
		{
			string url = Settings.Default.UpdateUrl;
			Version newest = null;
			try
			{
				if( url != "" )
				{
					using( WebClient wc = new WebClient() )
					{
						// The response body is trimmed and parsed as a Version; any network or
						// parse failure leaves newest null.
						newest = new Version( wc.DownloadString( url ).Trim() );
					}
				}
			}
			catch( Exception )
			{
				newest = null;
			}

			// At start-up only a newer version produces a message, while a manual check also
			// reports a failure or that the version is current; for example, a fetched 1.2.0
			// against product 1.1.5 shows the update notice with 1.2.0.
			if( newest == null )
			{
				if( method == VERSION_METHOD.MANUAL )
				{
					MessageBox.Show( Resources.Setting_Updata03, Resources.Setting_Updata1 );
				}
			}
			else if( newest > new Version( Application.ProductVersion ) )
			{
				MessageBox.Show( Resources.Setting_Updata01 + Environment.NewLine + Resources.Setting_Updata2 + newest, Resources.Setting_Updata1 );
			}
			else if( method == VERSION_METHOD.MANUAL )
			{
				MessageBox.Show( Resources.Setting_Updata02, Resources.Setting_Updata1 );
			}
		}

		#endregion

		#region 画面

		private void LoadSetting()
		{
			mLoading = true;
			Settings.Default.Reload();
			checkBox1.Checked = Settings.Default.AutoStartCheck;
			comboBox1.Items.Clear();
			foreach( PrintClass.PRINT_MEDIA media in PrintClass.MediaList )
			{
				comboBox1.Items.Add( media.MediaType );
			}
			// The selection goes through Get_ThermalPaper, so a stored index outside the list
			// shows the first paper instead.
			comboBox1.SelectedIndex = PrintClass.MediaList.IndexOf( Get_ThermalPaper() );
			checkBox2.Checked = Settings.Default.SpaceCheck;
			textBox1.Text = Settings.Default.MyFavoriteUrl;
			// The stored hotkey values are used directly as indexes into HotKeyNames.
			comboBox2.SelectedIndex = Settings.Default.BmpHotKey;
			comboBox3.SelectedIndex = Settings.Default.TxtHotKey;
			textBox2.Text = Settings.Default.SaveFolder;
			checkBox3.Checked = Settings.Default.SaveText;
			checkBox4.Checked = Settings.Default.SaveJson;
			checkBox5.Checked = Settings.Default.SaveImage;
			mLoading = false;
		}

		// 変更はすぐに保存する
		private void Setting_Changed( object sender, EventArgs e )
		{
			if( mLoading )
			{
				return;
			}
			try
			{
				// Every control is written back on each change, not only the sender, and Save runs
				// before the follow-up calls so the stored values already match the controls.
				Settings.Default.AutoStartCheck = checkBox1.Checked;
				Settings.Default.ThermalPaper = comboBox1.SelectedIndex;
				Settings.Default.SpaceCheck = checkBox2.Checked;
				Settings.Default.MyFavoriteUrl = textBox1.Text;
				Settings.Default.BmpHotKey = comboBox2.SelectedIndex;
				Settings.Default.TxtHotKey = comboBox3.SelectedIndex;
				Settings.Default.SaveFolder = textBox2.Text;
				Settings.Default.SaveText = checkBox3.Checked;
				Settings.Default.SaveJson = checkBox4.Checked;
				Settings.Default.SaveImage = checkBox5.Checked;
				Settings.Default.Save();

				if( sender == checkBox1 )
				{
					autoStartUp( checkBox1.Checked );
				}
				else if( sender == comboBox1 )
				{
					Form7.ChangePrintPaper();
				}
				else if( sender == checkBox2 )
				{
					Form7.ChangeSpaceCheck();
				}
				else if( sender == comboBox2 || sender == comboBox3 )
				{
					// ホットキーを登録し直す
					Form0.bmpHotKey.Dispose();
					// Both hotkey registrations are disposed before Form0.HotKeySet runs again,
					// whichever of the two boxes changed.
					Form0.txtHotKey.Dispose();
					Form0.HotKeySet();
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F6-3", ex );
			}
		}

		// 保存先の参照
		private void button1_Click( object sender, EventArgs e )
		{
			try
			{
				using( FolderBrowserDialog fbd = new FolderBrowserDialog() )
				{
					fbd.SelectedPath = textBox2.Text;
					if( fbd.ShowDialog( this ) == DialogResult.OK )
					{
						textBox2.Text = fbd.SelectedPath;
						// textBox2 is read-only and has no event of its own, so the new folder is
						// stored by calling Setting_Changed directly.
						Setting_Changed( textBox2, e );
					}
				}
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F6-4", ex );
			}
		}

		// 更新の確認
		private void button2_Click( object sender, EventArgs e )
		{
			try
			{
				CheckUpdateSequence( VERSION_METHOD.MANUAL );
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F6-5", ex );
			}
		}

		// 閉じる（隠すだけ）
		private void button3_Click( object sender, EventArgs e )
		{
			this.Hide();
		}

		// 表示するたびに指定のページと製品情報を出す
		private void Form6_Activated( object sender, EventArgs e )
		{
			try
			{
				// TabInfo is used once and then set to -1, so later activations keep whichever
				// page the user is on; TabInfo = 3 opens the product info page on the next
				// appearance only.
				if( TabInfo >= 0 && TabInfo < tabControl1.TabCount )
				{
					tabControl1.SelectedIndex = TabInfo;
					TabInfo = -1;
				}
				label1.Text = "バージョン：" + Application.ProductVersion;
				label2.Text = "プリンタ ファームウェア：" + PrintClass.FWVersionString;
			}
			catch( Exception ex )
			{
				Form0.ErrCodeMessage( "F6-6", ex );
			}
		}

		// 表示中に閉じられた場合は隠すだけ（隠れている画面を閉じるのはプログラムから）
		private void Form6_FormClosing( object sender, FormClosingEventArgs e )
		{
			// A user close while the form is visible becomes a hide, so the same form can be shown
			// again; closes from code, or of a hidden form, go through.
			if( e.CloseReason == CloseReason.UserClosing && this.Visible )
			{
				e.Cancel = true;
				this.Hide();
			}
		}

		private CheckBox NewCheckBox( string text, int y )
		{
			CheckBox cb = new CheckBox();
			cb.AutoSize = true;
			cb.Location = new Point( 16, y );
			cb.Text = text;
			cb.CheckedChanged += new EventHandler( this.Setting_Changed );
			return cb;
		}

		private ComboBox NewComboBox( int y, object[] items )
		{
			ComboBox cb = new ComboBox();
			cb.DropDownStyle = ComboBoxStyle.DropDownList;
			cb.Location = new Point( 160, y );
			cb.Size = new Size( 200, 20 );
			cb.Items.AddRange( items );
			cb.SelectedIndexChanged += new EventHandler( this.Setting_Changed );
			return cb;
		}

		private Label NewLabel( string text, int y )
		{
			Label lb = new Label();
			lb.AutoSize = true;
			// Labels sit 3 pixels lower than the control on the same row so their text lines up
			// with the boxes beside them.
			lb.Location = new Point( 16, y + 3 );
			lb.Text = text;
			return lb;
		}

		/// <summary>
		/// The paper box starts empty and is filled in LoadSetting, both hotkey boxes take their
		/// items from HotKeyNames, and the URL box saves only on Leave; Activated and
		/// VisibleChanged both run Form6_Activated.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new TabControl();
			TabPage tabPage1 = new TabPage( "一般" );
			TabPage tabPage2 = new TabPage( "ホットキー" );
			TabPage tabPage3 = new TabPage( "保存先" );
			TabPage tabPage4 = new TabPage( "製品情報" );
			this.SuspendLayout();
			// 
			// 一般
			// 
			this.checkBox1 = NewCheckBox( "Windows起動時に常駐する", 16 );
			this.comboBox1 = NewComboBox( 46, new object[0] );
			this.checkBox2 = NewCheckBox( "空行を詰める", 76 );
			this.textBox1 = new TextBox();
			this.textBox1.Location = new Point( 160, 106 );
			this.textBox1.Size = new Size( 200, 20 );
			this.textBox1.Leave += new EventHandler( this.Setting_Changed );
			tabPage1.Controls.AddRange( new Control[] { this.checkBox1, NewLabel( "印刷紙", 46 ), this.comboBox1,
				this.checkBox2, NewLabel( "お気に入りURL", 106 ), this.textBox1 } );
			// 
			// ホットキー
			// 
			this.comboBox2 = NewComboBox( 16, HotKeyNames );
			this.comboBox3 = NewComboBox( 46, HotKeyNames );
			tabPage2.Controls.AddRange( new Control[] { NewLabel( "キャプチャモード", 16 ), this.comboBox2,
				NewLabel( "テキストモード", 46 ), this.comboBox3 } );
			// 
			// 保存先
			// 
			this.textBox2 = new TextBox();
			this.textBox2.Location = new Point( 16, 16 );
			this.textBox2.ReadOnly = true;
			this.textBox2.Size = new Size( 260, 20 );
			this.button1 = new Button();
			this.button1.Location = new Point( 284, 14 );
			this.button1.Size = new Size( 76, 24 );
			this.button1.Text = "参照";
			this.button1.Click += new EventHandler( this.button1_Click );
			this.checkBox3 = NewCheckBox( "テキスト（.txt）を保存する", 50 );
			this.checkBox4 = NewCheckBox( "JSON（.json）を保存する", 76 );
			this.checkBox5 = NewCheckBox( "画像（.bmp）を保存する", 102 );
			tabPage3.Controls.AddRange( new Control[] { this.textBox2, this.button1, this.checkBox3, this.checkBox4, this.checkBox5 } );
			// 
			// 製品情報
			// 
			this.label1 = NewLabel( "", 16 );
			this.label2 = NewLabel( "", 46 );
			this.button2 = new Button();
			this.button2.Location = new Point( 16, 80 );
			this.button2.Size = new Size( 120, 28 );
			this.button2.Text = "更新の確認";
			this.button2.Click += new EventHandler( this.button2_Click );
			tabPage4.Controls.AddRange( new Control[] { this.label1, this.label2, this.button2 } );
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange( new Control[] { tabPage1, tabPage2, tabPage3, tabPage4 } );
			this.tabControl1.Location = new Point( 8, 8 );
			this.tabControl1.Size = new Size( 392, 180 );
			// 
			// button3
			// 
			this.button3 = new Button();
			this.button3.Location = new Point( 318, 196 );
			this.button3.Size = new Size( 82, 30 );
			this.button3.Text = "閉じる";
			this.button3.Click += new EventHandler( this.button3_Click );
			// 
			// Form6
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size( 408, 234 );
			this.Controls.Add( this.tabControl1 );
			this.Controls.Add( this.button3 );
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Form6";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "設定";
			this.Activated += new EventHandler( this.Form6_Activated );
			this.FormClosing += new FormClosingEventHandler( this.Form6_FormClosing );
			this.VisibleChanged += new EventHandler( this.Form6_Activated );
			this.ResumeLayout( false );
		}

		#endregion
	}
}
