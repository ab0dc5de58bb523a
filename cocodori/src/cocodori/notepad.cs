/*
 * Previews text as a print image for a 576-pixel-wide thermal print area and hands the result to
 * the print window. Text from ReadText or the clipboard, with empty lines optionally removed, is
 * drawn in the chosen font onto a transparent scratch bitmap. That bitmap is turned into a 1bpp
 * image by its alpha and, when mShot is 1, held between the minimum and maximum lengths. preview()
 * drives this chain, then Divide_preview scales the paper graphics into a 320-pixel box, and
 * mCanvas is refilled as the source for the hover lens. Typed lengths wait in mSizeChenge until
 * Check_Size commits them, and two static flags defer work to the next Paint.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using cocodori.Properties;

namespace cocodori
{
	/// <summary>
	/// Holds all state for one preview window. The constructor runs InitializeComponent before
	/// anything touches a control.
	/// </summary>
	public class Form7 : System.Windows.Forms.Form
    {
    //------------------------------------------------------------
    //	用紙サイズの定義
    //------------------------------------------------------------
    private static class Constraint
    {
        /// <summary>
        /// Used for both sides of mEXcanvas, matching the 200 x 200 pictureBox2 that shows the
        /// lens.
        /// </summary>
        public const  int ex_size= 200 ;      // 拡大表示（スコープ）の大きさ
    }

    //------------------------------------------------------------
    //	印刷サイズの定義
    //------------------------------------------------------------
    private enum SizeMode{NONE,MAX,MIN,FIX,ALL}

    //------------------------------------------------------------
    //	スナップショット ON/OFF状態
    //------------------------------------------------------------
    private enum SNAPSHOT {ON,OFF}

        #region 定数宣言
        
        //------------------
        //  定数宣言
        //------------------
        public const int BLANK			=14;		// 用紙のフチ
      /// <summary>
      /// Rows from the top of form_debug.pictureBox2 to the print image. Divide_preview divides
      /// this by the preview rate, so at rate 6.25 the image starts 6 pixels below the paper top
      /// after rounding (36 / 6.25 + 0.5 = 6.26).
      /// </summary>
      public const int HEADBLANK=36;//ヘッダ
        /// <summary>
        /// Width in pixels of the print image in mode 1 and of the composite in mode 0. With 12
        /// pixels of margin on each side it gives the 600-pixel paper width that preview() sets.
        /// </summary>
        public const int PRINTAREA_X	=576;		// プリントエリア
        /// <summary>
        /// Upper bound for both length limits in Check_Size. At 8 rows per mm after the 14 taken
        /// off by BLANK, 250 gives (250 - 14) * 8 = 1888 rows, the height of the scratch bitmap.
        /// </summary>
        public const int MAX_PAPER_LENGTH=250;		// 最大用紙長
        /// <summary>
        /// Lower bound for both limits. 40 becomes (40 - 14) * 8 = 208 rows of printed height.
        /// </summary>
        public const int MIN_PAPER_LENGTH=40;		// 最小用紙長
        /// <summary>
        /// Appears only in label1's text as the paper width in mm. No layout calculation reads it.
        /// </summary>
        public const int PAPER_WIDTH	=75;		// 用紙用紙幅
        /// <summary>
        /// Horizontal offset of the print image inside the paper picture, in the same pixels as
        /// PRINTAREA_X, so 12 + 576 + 12 = 600.
        /// </summary>
        private const int PAPER_REAL_WIDTH = 12;	// 実際の用紙幅
        /// <summary>
        /// Range kept on the print count by the typed-value handler and the arrow handlers.
        /// </summary>
        private const int PRINTNUM_MAX	=99;		// 回数　最大
        private const int PRINTNUM_MIN	=1;			// 回数　最小
        /// <summary>
        /// Range kept on the font size in points. preview() also returns early when the size is
        /// below 1.
        /// </summary>
        private const int FONTNUM_MAX	 =99;		// フォント　最大
        private const int FONTNUM_MIN	 =1;			// フォント　最小
        /// <summary>
        /// calcPreview divides the paper size by these values to get the rate that fits the paper
        /// inside a 320 x 320 box.
        /// </summary>
        private const int DEFAULT_PREVIEW_HEIGHT = 320;
        private const int DEFAULT_PREVIEW_WIDTH = 320;
      
    //------------------------------------------------------------
    //	プレビュー画像の合わせ位置
    //------------------------------------------------------------
      private const int SHOT_LEFT = 0; //ショットノート左位置調整


      private const int SHOTON_IMG_LEFT = 0; // 	ショットノート画像左位置
      private const int SHOTON_IMG_TOP = 56;   //	ショットノート画像上位置

      private const int SHOT_RIGHT = 0;//ショットノート右位置調整
      
    //------------------------------------------------------------
    //	ショットノートの上位置
    //------------------------------------------------------------
      private const int SHOTON_IMG_START = 0; //ショットノート描画位置
      
      private const int CANVAS_MAG  = 4 ;      // 拡大表示（スコープ）の大きさ
     
        #endregion

        #region メンバー変数
        
        //------------------
        //  メンバ変数
        //------------------
        private uint		mPrintNum	 =1;			// 印刷回数
        /// <summary>
        /// Point size passed to new Font in preview(). GetDefaultReload replaces it with the saved
        /// setting.
        /// </summary>
        private uint		mFontNum	 =18;			// フォントサイズ
        /// <summary>
        /// Default name only. The constructor overwrites it from settings before it searches the
        /// font list.
        /// </summary>
        private string		mFontName	 ="ＭＳ ゴシック";	// フォント名
        /// <summary>
        /// Lengths in mm. Check_Size keeps them as 40 ≤ min ≤ max ≤ 250. Values loaded from
        /// settings or typed into the boxes stay unchecked until it runs.
        /// </summary>
        private uint		mFixedMax	 =MAX_PAPER_LENGTH;			// 定形用紙Max
        private uint		mFixedMin	 =MIN_PAPER_LENGTH;			// 定形用紙Min
        /// <summary>
        /// 1 (SNAPSHOT.OFF) selects the length-limited path in preview() and Create1bppImage, and 0
        /// (SNAPSHOT.ON) selects the other.
        /// </summary>
        private int			mShot		 =(int)SNAPSHOT.OFF;			// 0:定形+連続　1:連続のみ
        /// <summary>
        /// Created by InitializeComponent for the tool tip and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Its picture boxes serve preview() as size and image holders. pictureBox1 carries the
        /// print image and its size, pictureBox2 the paper size, and pictureBox4 the size and
        /// background image used when mShot is 0.
        /// </summary>
        public Form_debug form_debug = new Form_debug();
        /// <summary>
        /// The unedited source text, used by Form7_Paint when the empty-line setting changes.
        /// </summary>
        private string mRirekiReBuff = "";
        ///プレビュー上のスコープバッファ
        private Bitmap mEXcanvas;
        ///スコープOn中に隠したパネル（1:文字数 2:定型）
        private int mEXState=0;

        /// <summary>
        /// Set after every TextChanged; Form7_Paint uses it to choose between mRirekiReBuff and the
        /// current text.
        /// </summary>
        private bool TextChaged = false;

        /// <summary>
        /// Static, so other windows can request work that runs on the next Paint.
        /// </summary>
        private static bool mReqChangePaper=false;
        /// <summary>
        /// Set by ChangeSpaceCheck and consumed by Form7_Paint, which reapplies the empty-line rule
        /// and clears it.
        /// </summary>
        private static bool mReqChangeSpace=false;

        /// <summary>
        /// pictureBox1 shows the scaled print image and pictureBox2 the magnified lens.
        /// pictureBox14 is the white paper behind pictureBox1, pictureBox4, 5 and 6 sit above it,
        /// and pictureBox16 and 17 run along its bottom and right edges.
        /// </summary>
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private PictureBox pictureBox5;
        private PictureBox pictureBox6;
        private Label label1;
        private Panel panel1;
        private PictureBox pictureBox7;
        private PictureBox pictureBox8;
        private PictureBox pictureBox10;
        private PictureBox pictureBox11;
        private UserControlNumeric userControl21;
        private PictureBox pictureBox13;
        private Panel panel3;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label2;
        private Label label4;
        private Label label3;
        private Panel panel2;
        private Label label9;
        private Label label8;
        private UserControlNumeric userControl23;
        private Label label7;
        private Label label6;
        private UserControlNumeric userControl22;
        private Label label11;
        private Label label10;
        private UserControlTgl userControl31;
        private UserControlNumeric userControl24;
        private Panel panel4;
        private PictureBox pictureBox15;
        private Panel panel5;
        private PictureBox pictureBox14;
        private PictureBox pictureBox16;
        private PictureBox pictureBox17;
        private PictureBox pictureBox9;
		
		/// <summary>
		/// Consumed and cleared by the constructor.
		/// </summary>
		public static string ReadText = "";
        private Button button1;
      
        private PictureBox pictureBox12;
        private ToolTip toolTip1;
        private UserControlComboL2 userControlComboL21;
        private TextBox textBox1;
        /// <summary>
        /// Unmarked bar images for pictureBox13 and pictureBox15, loaded once from resources. Every
        /// redraw of a bar starts from a clone of one of these.
        /// </summary>
        private Bitmap mCustomBarCanvas;
        private Bitmap mTextBarCanvas;

        public Bitmap debug_bitmap;
        /// <summary>
        /// Output height of the last Create1bppImage call.
        /// </summary>
        int mPrintHigh = 0;
		
        /// <summary>
        /// Holds the 1bpp Create1bppImage output when mShot is 1, and the 32bpp composite
        /// otherwise; the print handler depends on this difference.
        /// </summary>
        private Bitmap mPrintCanvas;
        
        /// <summary>
        /// Four times the preview size; this is the source the lens magnifies.
        /// </summary>
        private Bitmap mCanvas;

        /// <summary>
        /// Holds a typed limit waiting for Check_Size, which resets it to NONE.
        /// </summary>
        int mSizeChenge = (int)SizeMode.NONE;
        
		#endregion;
		
        #region コンストラクタ
		
		/// <summary>
		/// Order matters here. Controls must exist before InitObject and the settings load, and
		/// settings must be loaded before the font list is matched. The text assignments can raise
		/// TextChanged, which runs preview() before the explicit call near the end.
		/// </summary>
		public Form7()
		{
            // Graphics objects for the two bar images. The finally block disposes them even when
            // construction fails.
            Graphics g = null;
            Graphics g2 = null;
            try
            {
                InitializeComponent();

                //ウインドウの位置調整
                 int centerWidth = ((Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2) + Screen.PrimaryScreen.WorkingArea.X;
                 int centerHeight = ((Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2) + Screen.PrimaryScreen.WorkingArea.Y;

                 // Centres the window on the primary screen's working area, with the X and Y
                 // offsets covering a taskbar on the left or top. StartPosition is Manual, so this
                 // Location is used as is.
                 Location = new Point(centerWidth, centerHeight);

                // Sets the height of the text box and panel2, disables IME on the numeric boxes,
                // and greys the edit button.
                InitObject();

                //保存された設定値をリロード
                Settings.Default.Reload();

                //設定値から履歴をとる場合
                GetDefaultReload();

                // 200 x 200 is the lens size; EXpaint centres on (100, 100) within it.
                mEXcanvas	= new Bitmap( Constraint.ex_size, Constraint.ex_size );

                //ダイレクト入力モード
                if(ReadText == "")
                {
                    // An empty ReadText means no text was passed in, so the clipboard is used.
                    // mRirekiReBuff keeps the raw text so Form7_Paint can reapply the empty-line
                    // rule to the unedited source.
                    mRirekiReBuff = Clipboard.GetText();

                    // When Form6.SpaceCheck is true, empty lines are removed from the shown and
                    // printed text.
                    if( Form6.SpaceCheck)   // スペース入りにチェックが入っていなければ
                    {
                        textBox1.Text= DeleteCRLFString(Clipboard.GetText());
                    }
                    else
                    {
                        textBox1.Text= Clipboard.GetText();
                    }
                }
                else
                {
                    // Applies the same empty-line rule as the clipboard branch, here to the text
                    // passed in through ReadText.
                    mRirekiReBuff = ReadText;

                    if( Form6.SpaceCheck)   // スペース入りにチェックが入っていなければ
                    {
                        textBox1.Text= DeleteCRLFString(ReadText);
                    }
                    else
                    {
                        textBox1.Text= ReadText;
                    }
                    // Cleared so the next Form7 falls back to the clipboard unless a caller sets
                    // it again.
                    ReadText="";
                }

                textBox1.ForeColor = Color.Black;

                // mFontName is saved and restored around the DataSource assignment, so any
                // selection change the binding causes cannot replace the stored font before the
                // search. cnt stays 0 when the stored font is not in the list, so the first font
                // is selected. With an empty list, index 0 is out of range and the catch ends
                // construction.
                int cnt=0;
                //FontName を保存
                string custom_font_name = mFontName;
                
                    //フォントカスタム用
                userControlComboL21.comboBox1.DataSource = Form0.FontList;

                //FontName を復元
                mFontName = custom_font_name;
                
                for(int i=0; i<userControlComboL21.comboBox1.Items.Count;i++ )
                {
                    if( userControlComboL21.comboBox1.Items[i].ToString() == mFontName )    // 選んだものと同じだったら
                    {
                        cnt=i;
                        break;
                    }
                }
                userControlComboL21.comboBox1.SelectedIndex = cnt;

                //UpDown数値設定

                userControl21.textBox1.Text	= this.mPrintNum.ToString();
                // Each numeric box gets the value already loaded and a unit label: the print
                // count, font points, and the maximum and minimum lengths in mm.
                userControl21.label1.Text	= "回";

                userControl24.textBox1.Text	= mFontNum.ToString();
                userControl24.label1.Text	= "pt";

                userControl22.textBox1.Text	= mFixedMax.ToString();
                userControl22.label1.Text	= "mm";

                userControl23.textBox1.Text	= mFixedMin.ToString();
                userControl23.label1.Text	= "mm";

                mTextBarCanvas	= new Bitmap(global::cocodori.Properties.Resources.print_bar_text);
                // Bar images are drawn on clones so that mTextBarCanvas and mCustomBarCanvas stay
                // unmarked. Every hover, press and click rebuilds from a fresh clone, so the icons
                // never stack.
                pictureBox15.Image	= (Image)mTextBarCanvas.Clone() ;
                //描画インスタンス生成
                g = System.Drawing.Graphics.FromImage(pictureBox15.Image);
                // The 22 x 18 open icon is drawn at x 316, near the right end of the 338-pixel
                // bar. It is drawn one row up at y -1, as every print_bar_open_nor draw in this
                // class is, while the other icons use y 0.
                g.DrawImage(global::cocodori.Properties.Resources.print_bar_open_nor, 316, -1, 22, 18);

                mCustomBarCanvas	= new Bitmap(global::cocodori.Properties.Resources.print_bar_custom);
                pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                //描画インスタンス生成
                g2 = System.Drawing.Graphics.FromImage(pictureBox13.Image);
                g2.DrawImage(global::cocodori.Properties.Resources.print_bar_open_nor, 316, -1, 22, 18);

                pictureBox3.Controls.Add(label1);
                // label1 moves into pictureBox3 and its form coordinates are converted to
                // pictureBox3's, so it stays in place while its Transparent background now shows
                // pictureBox3.
                label1.Location	= new Point( label1.Location.X - pictureBox3.Location.X,label1.Location.Y - pictureBox3.Location.Y);
                // Runs preview() again so the image uses the font matched from the list, whatever
                // any earlier TextChanged preview drew.
                pictureBox1.Select();
                preview();

                pictureBox15.Focus();
            }
            
            catch(Exception ex)
            {
                // An exception is reported as F7-1 and ends construction. Fields set before the
                // failure keep their values.
                Form0.ErrCodeMessage("F7-1",ex);
                return;
            }
            finally
            {
                // Only the Graphics objects are released here. The cloned bar images stay on their
                // picture boxes.
                if( g != null)
                    g.Dispose();

                if( g2 != null)
                    g2.Dispose();
            }
        }
		
		#endregion;
		
		#region メソッド
		
		//------------------------------------------------------------
		//	計算式
		//------------------------------------------------------------
		private double calcPreview()
		{
            try
            {
            // 1pxが何pixelか
            // pixel数 / 320でpixel数

            // アスペクト比を維持

            double cx;
            double cy;

            // The larger ratio wins, so both sides fit within 320 preview pixels and the aspect
            // ratio is kept. With a 250 limit, pictureBox2 is 600 x 2000, which gives ratios of
            // 1.875 and 6.25. The rate of 6.25 shrinks it to 96 x 320.
            cx = ((double)form_debug.pictureBox2.Width / DEFAULT_PREVIEW_WIDTH);
            cy = ((double)form_debug.pictureBox2.Height / DEFAULT_PREVIEW_HEIGHT);

            double value;

            // With the minimum text height, pictureBox2 is 600 x 320, which gives ratios of 1.875
            // and 1.0. The width decides, and the paper shows as 320 x 170.
            if( cx > cy )
                value = cx;
            else
                value = cy;

                return value;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-1",ex);
                return 0;
            }
		}
		
		//------------------------------------------------------------
		//	プレビュー処理
		//------------------------------------------------------------
		public void preview()
		{
            // All six locals are released in finally. mPrintCanvas and the clones given to picture
            // boxes are kept, so only scratch objects go.
            Graphics pic_gra = null;
            Bitmap pic = null;
            Graphics copy_gra = null;
            Bitmap bmp = null;
            Graphics can_gra = null;
            Graphics gra = null;
            try
            {
                // mFontNum is unsigned, so only 0 returns here; Font rejects a size of 0.
                if( mFontNum<FONTNUM_MIN )
                {
                    return;
                }

                //------------------------------------------------------------
                //	改行・空白文字処理
                //------------------------------------------------------------
                //----null文字は削除
                    textBox1.Text = textBox1.Text.Replace("\t", "");


                //------------------------------------------------------------
                //	引数のチェック初期値を入れておく
                //	一時オブジェクトに描画
                //------------------------------------------------------------
                form_debug.pictureBox1.Width	= PRINTAREA_X;
                // The print image in form_debug is set to 576 pixels wide even in mode 0, where
                // pic takes pictureBox4's width instead.
                form_debug.pictureBox1.Top		= form_debug.pictureBox2.Top  + HEADBLANK;
                // form_debug.pictureBox1 is placed inside form_debug.pictureBox2, shifted down by
                // HEADBLANK (36) and across by PAPER_REAL_WIDTH (12). Divide_preview scales the same
                // two offsets.
                form_debug.pictureBox1.Left		= form_debug.pictureBox2.Left + PAPER_REAL_WIDTH;

                //高さを可変にしたため、一時的に大きなサイズの画像で描画する。
                if( (int)SNAPSHOT.OFF == mShot )
                    pic = new Bitmap(PRINTAREA_X, 1888);
                else
                    pic = new Bitmap(form_debug.pictureBox4.Width, form_debug.pictureBox4.Height - 112);
                // When mShot is 1, the text is drawn on 1888 rows, the most a 250 limit allows,
                // and Create1bppImage crops or pads it. Otherwise the size follows
                // form_debug.pictureBox4, less 112 rows.
                pic_gra = Graphics.FromImage(pic);

                // The layout box is the whole scratch bitmap, so text wraps at its width and lines
                // past its last row are not drawn. In mode 1 that last row is row 1887 of 1888.
                Rectangle drawRect = new Rectangle(0,0,pic.Width,pic.Height);
                StringFormat drawFormat		= new StringFormat();
                drawFormat.Trimming			= StringTrimming.Word;
                drawFormat.Alignment		= StringAlignment.Near;
                // Characters missing from mFontName are not taken from another font.
                drawFormat.FormatFlags		= StringFormatFlags.NoFontFallback;
                // The font is built for each preview and disposed right after drawing. mFontNum
                // converts to a float point size.
                Font drawFont				= new Font(mFontName, mFontNum);
                textBox1.Font = new Font("ＭＳ ゴシック", 10);
				
                  //---- 文字列を描画
                  pic_gra.DrawString(textBox1.Text, drawFont, Brushes.Black, drawRect, drawFormat);
                  drawFont.Dispose();
                  drawFormat.Dispose();
                //----　２値化
                  mPrintCanvas	= Create1bppImage( pic );


                //------------------------------------------------------------
                //	定型ならば描画todebug
                //------------------------------------------------------------
                if((int)SNAPSHOT.OFF==mShot)
                  form_debug.pictureBox1.Height = mPrintCanvas.Height;
                else
                {
                  // The composite below is exactly pictureBox4's height, so the preview image is
                  // the same height.
                  form_debug.pictureBox1.Height = form_debug.pictureBox4.Height;
                  // The 1bpp text is laid over form_debug.pictureBox4's background at
                  // SHOTON_IMG_TOP on a white canvas of print width, and this 32bpp copy replaces
                  // mPrintCanvas.
                  Bitmap copy = new Bitmap(PRINTAREA_X, form_debug.pictureBox4.Height);
                  copy_gra = Graphics.FromImage(copy);
                  copy_gra.FillRectangle(Brushes.White,0,0,copy.Width,copy.Height);
                  // The white fill shows through wherever the background image leaves gaps, and to
                  // the right of pictureBox4's width when that width is under 576.
                  copy_gra.DrawImage(form_debug.pictureBox4.BackgroundImage, 0,  0, form_debug.pictureBox4.Width, form_debug.pictureBox4.Height);

                  // Here mPrintCanvas is pictureBox4.Height - 112 rows tall, so placing it at row
                  // 56 leaves 56 rows of background above the text and 56 below it.
                  copy_gra.DrawImage(mPrintCanvas, 0, SHOTON_IMG_TOP, mPrintCanvas.Width, mPrintCanvas.Height);
                  mPrintCanvas = copy;
                }
                // A clone goes into form_debug, so replacing mPrintCanvas later does not change
                // the image held there.
                form_debug.pictureBox1.Image	= (Image)mPrintCanvas.Clone();

                // 600 = 12 + 576 + 12, the print width plus PAPER_REAL_WIDTH on each side.
                form_debug.pictureBox2.Width	= 600;
                // pictureBox2 is 112 rows taller than the print area. LabelThermalPaper divides
                // this height by 8, so the shown length includes 112 / 8 = 14 mm beyond the print
                // area. That matches the 14 Create1bppImage subtracts: a 250 limit gives 1888 +
                // 112 = 2000 rows, shown as 250.0 mm.
                form_debug.pictureBox2.Height	= form_debug.pictureBox1.Height + 112;

                double value = 0;
                // The rate is the larger of width / 320 and height / 320, returned by calcPreview.
                value = calcPreview();	// プレビューに描画する大きさ
                
                // Divide_preview resizes pictureBox1 and reallocates mCanvas, and both bitmaps
                // below are sized from them, so it must run first.
                Divide_preview(value);	

                // Sized from pictureBox1 after Divide_preview, so the print image is scaled down
                // by the rate. At 6.25, a 576 x 1888 image becomes 92 x 302.
                bmp = new Bitmap(pictureBox1.Width,pictureBox1.Height);//output
                gra = Graphics.FromImage(bmp);
                gra.DrawImage(mPrintCanvas,0,0,pictureBox1.Width,pictureBox1.Height);
                // The picture box keeps the clone, and bmp itself is disposed in finally.
                pictureBox1.Image	= (Image)bmp.Clone();

                //------------------------------------------------------------
                //	display用紙幅の調整だとか
                //------------------------------------------------------------
                LabelThermalPaper();

                // Shows again the controls that Divide_preview hid while moving them, so they
                // appear only at their new places.
                pictureBox1.Visible=true;
                pictureBox4.Visible=true;
                pictureBox5.Visible=true;
                pictureBox6.Visible=true;

                pictureBox14.Visible=true;
                pictureBox16.Visible=true;
                pictureBox17.Visible=true;

                //------------------------------------------------------------
                //	Canvasに描く
                //------------------------------------------------------------
                can_gra = Graphics.FromImage(mCanvas);
                // Fills mCanvas from the full-resolution mPrintCanvas, not from the small preview,
                // so the lens samples real detail. For the 92 x 302 preview, mCanvas is 368 x 1208
                // and is drawn from 576 x 1888.
                can_gra.DrawImage(mPrintCanvas, 0,0, mCanvas.Width,mCanvas.Height);

            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-2",ex);
            }
            finally
            {
                if( pic_gra != null)
                    pic_gra.Dispose();

                if( pic != null)
                    pic.Dispose();

                if( copy_gra != null)
                    copy_gra.Dispose();

                if( bmp != null)
                    bmp.Dispose();

                if( can_gra != null)
                    can_gra.Dispose();

                if( gra != null)
                    gra.Dispose();
            }
        }

        // プレビュー View Size
        private void Divide_preview(double rate)
        {
            try
            {
                // 非表示
                pictureBox1.Visible=false;
                // All seven parts of the paper picture stay hidden while they are moved and
                // resized. preview() shows them again afterwards.
                pictureBox4.Visible=false;
                pictureBox5.Visible=false;
                pictureBox6.Visible=false;
                pictureBox14.Visible=false;
                pictureBox16.Visible=false;
                pictureBox17.Visible=false;
    
                // The fixed centre of the paper picture, in form coordinates.
                int center_x = 211;
                int center_y = 262;
                // pictureBox14 is centred on (211, 262). When the scaled size is 320 x 320 it
                // lands at (51, 102), its designer position.
                int distance_x = (int)(center_x - ((form_debug.pictureBox2.Width / rate)/2));
                int distance_y = (int)(center_y - ((form_debug.pictureBox2.Height / rate )/2));

                // For example, pictureBox2 at 600 x 2000 with rate 6.25 gives a 96 x 320 paper at
                // (211 - 48, 262 - 160) = (163, 102).
                pictureBox14.Location	= new Point(distance_x, distance_y);
                pictureBox14.Width		= (int)(form_debug.pictureBox2.Width / rate);
                pictureBox14.Height		= (int)(form_debug.pictureBox2.Height / rate );

                // The top strip is redrawn at the paper's new width and a fixed height of 34
                // pixels.
                Bitmap bmp = new Bitmap(pictureBox14.Width , 34);
                Graphics gra = Graphics.FromImage(bmp);
                // Nearest-neighbour sampling with a half-pixel offset keeps the stretched strip's
                // edges hard instead of blending them.
                gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                gra.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                gra.DrawImage(global::cocodori.Properties.Resources.hard_2_2, 0, 0, pictureBox14.Width , 34);

                gra.Dispose();

                pictureBox6.Image		= (Image)bmp.Clone();

                bmp.Dispose();

                // pictureBox4 and pictureBox5 flank the strip on the left and right. All three sit
                // 22 pixels above the paper top, so they overlap it.
                pictureBox4.Location	= new Point(pictureBox14.Left - pictureBox4.Width	, pictureBox14.Top - 22);
                pictureBox5.Location	= new Point(pictureBox14.Left + pictureBox14.Width  , pictureBox14.Top - 22);
                pictureBox6.Location	= new Point(pictureBox14.Left, pictureBox14.Top - 22);
                pictureBox6.Width		= pictureBox14.Width;
                // PAPER_REAL_WIDTH and HEADBLANK, the offsets of preview(), divided by the same
                // rate, with 0.5 added to round to the nearest pixel.
                pictureBox1.Location	= new Point((int)(pictureBox14.Left + ( PAPER_REAL_WIDTH / rate) + 0.5),
                                                    (int)(pictureBox14.Top + ( HEADBLANK / rate) + 0.5));
                // Scaled by the same rate as the paper, so the print image keeps its place on it.
                // At 6.25, 576 x 1888 becomes 92 x 302 at (165, 108) for the 96 x 320 paper at
                // (163, 102).
                pictureBox1.Width		= (int)(form_debug.pictureBox1.Width / rate ) ;
                pictureBox1.Height		= (int)(form_debug.pictureBox1.Height / rate) ;

                // Two 2-pixel silver strips along the bottom and right, each offset by 2 pixels,
                // form a shadow sized to the new paper.
                pictureBox16.Location	= new Point(pictureBox14.Left + 2, pictureBox14.Top + pictureBox14.Height );
                pictureBox16.Width		= pictureBox14.Width ;
                pictureBox17.Location	= new Point(pictureBox14.Left + pictureBox14.Width, pictureBox14.Top + 2);
                pictureBox17.Height		= pictureBox14.Height;

                // mCanvas is CANVAS_MAG times the on-screen preview, and EXpaint multiplies the
                // cursor position by the same factor.
                mCanvas					= new Bitmap(pictureBox1.Width*CANVAS_MAG,pictureBox1.Height*CANVAS_MAG);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-3",ex);
            }
        }

        
        
		//------------------------------------------------------------
		//	2値化
		//------------------------------------------------------------
        private Bitmap Create1bppImage( Bitmap img)
        {
            try
            {
                //------------------
                //	2値化処理
                //------------------
                int targetWidth, targetHeight;

                // The output width equals the input width: 576 in mode 1, or pictureBox4's width
                // in mode 0.
                targetWidth		= img.Width;
                targetHeight	= img.Height;

                //256階調グレースケール(アルファ8bit)に変換してデータを取得
                byte[] imgData = new byte[targetWidth * targetHeight * 4];
                // This must be a Bitmap that nothing has filled. A new 32bpp ARGB bitmap starts
                // fully transparent, and DrawString sets alpha only where glyphs land, so alpha
                // alone separates ink from paper. If a background were painted first, every pixel
                // would count as ink.
                BitmapData bmpData	= img.LockBits(new Rectangle(Point.Empty, img.Size),
                                        ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Copies the whole buffer in one call. This works because a 32bpp row is exactly
                // width * 4 bytes; for 576 x 1888 that is 4,349,952 bytes.
                Marshal.Copy(bmpData.Scan0, imgData, 0, imgData.Length);
                // The source is unlocked before any output is built. From here on only the copied
                // bytes are read.
                img.UnlockBits(bmpData);


                // mPrintHigh is a field, so it is reset on each call before the scan.
                mPrintHigh =0;
                bool flg = false;
                // Scans from the bottom row upward and stops at the first row holding any pixel
                // with nonzero alpha. mPrintHigh becomes that row index plus one, the height of
                // the inked text. Offset 3 of each 4-byte pixel is alpha, because Format32bppArgb
                // is stored in memory as blue, green, red, alpha.
                for (int iy=targetHeight-1; iy >=0; iy--)
                {
                    for (int ix=targetWidth-1; ix >=0; ix--)
                    {
                        if( ( imgData[(iy * targetWidth + ix) * 4 +3] != 0) && (mPrintHigh < iy) )
                        {
                            mPrintHigh = iy + 1;
                            flg =true;
                            break;
                        }
                    }
                    if(flg) break;	
                }

                // mHigh keeps the unclamped text height, so the minimum test below sees the real
                // text and not a value already capped by the maximum.
                int mHigh;
                if(mShot == (int)SNAPSHOT.OFF)
                {
                    mHigh = mPrintHigh;
                    // Lengths become rows at 8 per millimetre after BLANK (14) is taken off. With
                    // mFixedMax at its ceiling of 250, the cap is (250 - 14) * 8 = 1888 rows, the
                    // height of the scratch bitmap preview() draws on. So while the limits stay
                    // within 40..250 and min ≤ max, the rows read below stay inside imgData, and
                    // subtracting 14 from these unsigned values stays positive.
                    if( (mFixedMax-BLANK)*8 < mPrintHigh )
                    {
                        mPrintHigh = ((int)mFixedMax-BLANK) * 8;
                    }				

                    // The minimum is tested against mHigh, the unclamped text height, and is
                    // applied after the maximum. Short text is therefore padded to (mFixedMin -
                    // 14) * 8 rows, which is 208 rows at the floor of 40. If the minimum ever
                    // exceeded the maximum, the minimum would win.
                    if( (mFixedMin-BLANK)*8 > mHigh )
                    {
                        // Example with a maximum of 100: the cap is (100 - 14) * 8 = 688, so text
                        // 900 rows tall is cut to 688. With the minimum at 40, blank text scanned
                        // as 0 rows becomes 208.
                        mPrintHigh = ((int)mFixedMin-BLANK) * 8;
                    }
                }
                else
                {
                    // mPrintHigh can never exceed targetHeight, so in this mode the output always
                    // keeps the full source height and the scan result goes unused.
                    if( targetHeight > mPrintHigh )
                    {
                        mPrintHigh = targetHeight;
                    }				
                }

                
                // Allocated at the final height, so rows past mPrintHigh are dropped. In mode 1,
                // rows added to reach the minimum come from transparent scratch rows and print
                // white.
                Bitmap dest = new Bitmap(img.Width, mPrintHigh, PixelFormat.Format1bppIndexed);
                BitmapData destData	= dest.LockBits(new Rectangle(Point.Empty, dest.Size),
                    ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);
                // One bit per pixel, with the leftmost pixel in bit 7. Rows are copied one at a
                // time because Stride is rounded up to a multiple of 4 bytes. For the 576-pixel
                // print width a row is 72 bytes and the stride is also 72.
                byte[] buff = new byte[(destData.Width + 7) / 8];
                // Each pass packs one source row into buff. Rows below the text are transparent in
                // the source and become all white bits.
                for (int iy=0; iy < mPrintHigh; iy++)
                {
                    for (int ix=0; ix<destData.Width; ix++)
                    {
                        // Clears each byte when its first pixel is reached, so no bits carry over
                        // from the previous row.
                        if (ix % 8 == 0) buff[ix / 8] = 0;
                        // A pixel with zero alpha becomes bit 1, which is white in the palette
                        // below. Any nonzero alpha, including anti-aliased glyph edges, stays 0
                        // and prints black.
                        if (imgData[(iy * targetWidth + ix) * 4 + 3] == 0)
                        {
                            //前景色(白)1
                            buff[ix / 8] |= (byte)(0x80 >> (ix % 8));
                        }
                    }
                    // Row iy starts at Scan0 + Stride * iy. Only buff.Length bytes are written, so
                    // any stride padding is left untouched.
                    Marshal.Copy(buff, 0, (IntPtr)((long)destData.Scan0 + destData.Stride * iy), buff.Length);
                }
                // Palette returns a copy, so the edited copy has to be assigned back before it
                // takes effect.
                ColorPalette dstPal = dest.Palette;
                dstPal.Entries[0] = Color.Black;
                dstPal.Entries[1] = Color.White;
                dest.Palette = dstPal;
                dest.UnlockBits(destData); 
                return dest;
            }
            catch(Exception ex)
            {
                // On failure this reports F7-4 and returns null instead of an image.
                Form0.ErrCodeMessage("F7-4",ex);
                return null;
            }
        }
        
		//------------------------------------------------------------
		//	テキスト変更時
		//------------------------------------------------------------
		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
            try
            {
                // Every edit rebuilds the whole preview, including the 1bpp conversion, before the
                // text is marked as edited for Form7_Paint.
                preview();
                TextChaged =true;
                
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-5",ex);
            }
		}

		//------------------------------------------------------------
		//	マウス処理
		//------------------------------------------------------------
		public void EXpaint()
		{
            Graphics gra = null;
            try
            {
                
              // Draws into the shared mEXcanvas, which pictureBox1_MouseMove then assigns to the
              // lens. No new bitmap is allocated per move.
              gra = Graphics.FromImage(mEXcanvas);
              int width = mCanvas.Width;
              int height = mCanvas.Height;
           
              // The cursor position in pictureBox1's client coordinates, the pixel grid that
              // mCanvas enlarges by CANVAS_MAG.
              Point point = pictureBox1.PointToClient(System.Windows.Forms.Cursor.Position); 

              gra.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

              // The white fill comes first, so near the preview edges the part of the lens beyond
              // mCanvas shows white instead of the previous frame.
              gra.FillRectangle(Brushes.White, 0,0, mEXcanvas.Width, mEXcanvas.Height);
              // Shifts mCanvas so the pixel under the cursor, scaled by CANVAS_MAG (4), lands at
              // (100, 100), the centre of the 200 x 200 mEXcanvas. For a cursor at (30, 50) the image
              // is drawn at (-20, -100), which puts mCanvas pixel (120, 200) at the centre.
              gra.DrawImage(mCanvas, -((point.X) * CANVAS_MAG - 100), -((point.Y) * CANVAS_MAG - 100), mCanvas.Width, mCanvas.Height);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-6",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }
		
		//------------------------------------------------------------
		//	スコープ表示
		//------------------------------------------------------------
		public void pictureBox1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            try
            {
                
                // The lens is made visible before it is painted, then receives the freshly drawn
                // mEXcanvas.
                pictureBox2.Visible	= true;
                EXpaint();
                pictureBox2.Image	= mEXcanvas;

                // Only one of panel2 and panel3 is open at a time, so a single value records which
                // one to restore on MouseLeave; 0 means none was hidden.
                if( panel2.Visible == true )	// 文字数
                {
                    mEXState = 1;
                    panel2.Visible = false;
                }
                if( panel3.Visible == true )	// 定型
                {
                    mEXState = 2;
                    panel3.Visible = false;
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-7",ex);
            }
        }
		//------------------------------------------------------------
		//	スコープ表示OFF
		//------------------------------------------------------------
		private void pictureBox1_MouseLeave(object sender, System.EventArgs e)
		{
            try
            {
                // Hides the lens and restores the panel that MouseMove hid, clearing mEXState back
                // to 0 on the way.
                pictureBox2.Visible=false;

                if(mEXState==1)
                {
                    mEXState=0;
                    panel2.Visible = true;
                }
                
                if(mEXState==2)
                {
                    mEXState=0;
                    panel3.Visible = true;
                }

                FocusPictureBox1();
                pictureBox15.Focus();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-8",ex);
            }

        }

		//------------------------------------------------------------
		//	設定ボタンがクリックされたら・・・
		//------------------------------------------------------------
		private void setting_MouseClick(object sender, MouseEventArgs e)
		{
		}

		//------------------------------------------------------------
		//	編集ボタンがクリックされたら・・・
		//------------------------------------------------------------
		private void edit_MouseClick(object sender, MouseEventArgs e)
		{
            try
            {
        
                switch( e.Button )
                {
                    case MouseButtons.Left:
                        break ;
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-10",ex);
            }

        }
		
	
		//------------------------------------------------------------
		//	印刷ボタンがクリックされたら・・・
		//------------------------------------------------------------
        private void pictureBox8_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    // Switches to the hover image on release, since the pointer is still over the
                    // button.
                    pictureBox8.Image = global::cocodori.Properties.Resources.btn_print2_ovr;

                    // Commits any typed length limit before anything else, so the printed image
                    // and the saved defaults both use clamped values.
                    Check_Size(mSizeChenge);

                    // In this mode mPrintCanvas is already the 1bpp output of Create1bppImage. In
                    // the other mode preview() replaced it with a 32bpp composite, so that image
                    // goes through Form5.Create1bppImage first.
                    if(mShot == (int)SNAPSHOT.OFF)
                        PrintWindow.PrintImage	= mPrintCanvas;
                    else
                        PrintWindow.PrintImage = Form5.Create1bppImage(mPrintCanvas, 1.0f);
							
                    // The paper type is read from Form6 at print time, not taken from the preview
                    // label.
                    PrintWindow.ThermalPaper = Form6.Get_ThermalPaper();

                    PrintWindow.PrintNum	= mPrintNum;

                    // Defaults are saved before the dialog opens, so they persist even when
                    // printing is cancelled.
                    SetDefaultValue();

                    //画像を保存
                    Form5.Save_Process(false);

                    // The print window is modal. This handler waits here until it closes and then
                    // reads its result.
                    PrintWindow.Instance.ShowDialog();


                    // The form closes only when the print dialog reports OK; otherwise the preview
                    // stays open.
                    if(PrintWindow.Result == DialogResult.OK)
                    {
                        this.Close();
                    }
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-11",ex);
            }
		}
		
		//------------------------------------------------------------
		//	閉じるボタン
		//------------------------------------------------------------
		private void pictureBox7_MouseUp(object sender, MouseEventArgs e)
		{
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    Check_Size(mSizeChenge);
                    this.Close();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-12",ex);
            }
		}
		
		//------------------------------------------------------------
		//	閉じられた
		//------------------------------------------------------------
		private void Form7_FormClosed(object sender, FormClosedEventArgs e)
		{
            try
            {
                // The main Form1 is recreated in slot 0 only when every slot other than 5 and 6 is
                // empty; any other open window leaves things as they are. Slot 6 is then cleared.
                for(int i = 0; i < 10; i++)
                {
                    if(Form1.FormArray[i] != null)
                    {
                        if(i!= 5 && i!=6)
                            return;
                    }
                }
                Form1.FormArray[0] = new Form1();
                Form1.FormArray[0].Show();
                // The new Form1 is passed to Form6.ReqActiveWindows after it is shown.
                Form6.ReqActiveWindows(Form1.FormArray[0]);
                Form1.FormArray[6] = null;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-13",ex);
            }
		}

        //------------------------------------------------------------
        //	印刷回数が変更された時の動作
        //------------------------------------------------------------
        private void userControl21_TextChg(uint   num)
        {
            try
            {
                // Typed counts are held to 1..99 and written back so the box shows the clamped
                // value; 0 becomes 1.
                if(num <= PRINTNUM_MIN)
                    num = PRINTNUM_MIN ;

                if(num >= PRINTNUM_MAX)
                    num = PRINTNUM_MAX;

                mPrintNum	= num;

                userControl21.textBox1.Text = num.ToString();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-14",ex);
            }
        }
        /// <summary>
        /// Stops at 99 without change. Otherwise it adds one and rewrites the box, keeping
        /// mPrintNum and the box text in step.
        /// </summary>
        private void userControl21_UpChg()
        {
            try
            {
                pictureBox15.Focus();
                Check_Size(mSizeChenge);
                // Check_Size runs first so that a pending typed limit is committed before the
                // count changes.
                if( mPrintNum == PRINTNUM_MAX )
                {
                    FocusPictureBox1();
                }
                else
                {
                    mPrintNum ++;
                    userControl21.textBox1.Text	= mPrintNum.ToString();
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-15",ex);
            }

        }
        /// <summary>
        /// Works like the Up handler but stops at 1.
        /// </summary>
        private void userControl21_DownChg()
        {
            try
            {
                pictureBox15.Focus();
                Check_Size(mSizeChenge);
                if( mPrintNum == PRINTNUM_MIN )
                {
                    FocusPictureBox1();
                }
                else
                {
                    mPrintNum --;
                    userControl21.textBox1.Text	= mPrintNum.ToString();
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-16",ex);
            }

        }

        /// <summary>
        /// Lowers the font size by one, stopping at 1. Unlike userControl24_TextChg, this handler
        /// does not call preview() itself; it only rewrites the box text.
        /// </summary>
        private void userControl24_DownChg()
        {
            try
            {
                pictureBox15.Focus();
                Check_Size(mSizeChenge);
                if( mFontNum == FONTNUM_MIN )
                {
                    FocusPictureBox1();
                }
                else
                {
                    mFontNum --;
                    userControl24.textBox1.Text	= mFontNum.ToString();
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-17",ex);
            }


        }
        /// <summary>
        /// Font sizes are held to 1..99 like the print count, then the preview is redrawn at the
        /// new size.
        /// </summary>
        private void userControl24_TextChg(uint num)
        {
            try
            {
                if(num <= FONTNUM_MIN)
                    num = FONTNUM_MIN ;

                if(num >= FONTNUM_MAX)
                    num = FONTNUM_MAX;

                mFontNum	= num;

                userControl24.textBox1.Text = num.ToString();

                // Redraws for every typed size, without waiting for Check_Size as the length boxes
                // do.
                preview();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-18",ex);
            }
        }
        /// <summary>
        /// Raises the font size by one, stopping at 99, in the same way as the Down handler.
        /// </summary>
        private void userControl24_UpChg()
        {
            try
            {
                pictureBox15.Focus();
                Check_Size(mSizeChenge);
                if( mFontNum == FONTNUM_MAX )
                {
                    FocusPictureBox1();
                }
                else
                {
                    mFontNum ++;
                    userControl24.textBox1.Text	= mFontNum.ToString();
                    FocusPictureBox1();

                }

            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-19",ex);
            }
        }


        //------------------------------------------------------------
        //	定型最大にDOWNを押したら
        //------------------------------------------------------------
        private void userControl22_DownChg()
        {
            try
            {
                pictureBox15.Focus();
                    // At the floor of 40 no step happens; only a pending typed change is
                    // committed.
                    if( mFixedMax == MIN_PAPER_LENGTH )
                    {
                        Check_Size(mSizeChenge);
                        FocusPictureBox1();
                    }
                    else
                    {
                        mFixedMax --;
                        userControl22.textBox1.Text	= mFixedMax.ToString();
                        // Stepping the maximum below the minimum is undone
                        // here: with both at 60, Down gives 59 and Check_Size raises it back to
                        // 60.
                        Check_Size((int)SizeMode.MAX);
                        FocusPictureBox1();
                    }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-20",ex);
            }

        }

        //------------------------------------------------------------
        //	定型最大数値が変更された時
        //------------------------------------------------------------
        private void userControl22_TextChg(uint num)
        {
            try
            {
                // Only records the typed value. Clamping and the redraw wait for Check_Size, which
                // most handlers call first, or which runs on Leave or on Enter through button1.
                mSizeChenge = (int)SizeMode.MAX;
                mFixedMax                   = num;
                userControl22.textBox1.Text	= num.ToString();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-21",ex);
            }
        }
        
        //FixedMaxUpButton   
        private void userControl22_UpChg()
        {
            try
            {
                pictureBox15.Focus();
                // At the ceiling of 250 only a pending change is committed. Otherwise the step is
                // applied and Check_Size(MAX) clamps it, calling preview() only if mSizeChenge is
                // pending when it runs.
                if( mFixedMax == MAX_PAPER_LENGTH )
                {
                    Check_Size(mSizeChenge);
                    FocusPictureBox1();
                }
                else
                {
                    mFixedMax ++;
                    userControl22.textBox1.Text	= mFixedMax.ToString();
                    Check_Size((int)SizeMode.MAX);
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-22",ex);
            }
        }

        //------------------------------------------------------------
        //	定型最小にDOWNを押したら
        //------------------------------------------------------------
        private void userControl23_DownChg()
        {
            try
            {
                pictureBox15.Focus();
                if( mFixedMin == MIN_PAPER_LENGTH )
                {
                    Check_Size(mSizeChenge);
                    FocusPictureBox1();
                }
                else
                {
                    mFixedMin --;
                    userControl23.textBox1.Text	= mFixedMin.ToString();
                    // Stepping the minimum down cannot break min ≤ max, but Check_Size still
                    // clamps both values and writes both boxes.
                    Check_Size((int)SizeMode.MIN);
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-23",ex);
            }
        }

        //------------------------------------------------------------
        //	定型最最小数値が変更された時
        //------------------------------------------------------------
        private void userControl23_TextChg(uint num)
        {
            try
            {
                // Works like the maximum box: it records the typed minimum and marks MIN pending
                // for Check_Size.
                mSizeChenge = (int)SizeMode.MIN;
                mFixedMin                   = num;
                userControl23.textBox1.Text	= num.ToString();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-24",ex);
            }
        }

        //------------------------------------------------------------
        //	定型最最小
        //------------------------------------------------------------
        private void userControl23_UpChg()
        {
            try
            {
                pictureBox15.Focus();
                // The Up arrow stops only at 250. Check_Size(MIN) then pulls the minimum back to
                // the maximum, so with a maximum of 120 a minimum of 121 returns to 120.
                if( mFixedMin == MAX_PAPER_LENGTH )
                {
                    Check_Size(mSizeChenge);
                    FocusPictureBox1();
                }
                else
                {
                    mFixedMin ++;
                    userControl23.textBox1.Text	= mFixedMin.ToString();
                    // A minimum stepped above the maximum is pulled back down to the maximum.
                    Check_Size((int)SizeMode.MIN);
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-25",ex);
            }
        }


        //------------------------------------------------------------
        //	定型
        //------------------------------------------------------------
        private void pictureBox13_MouseClick(object sender, MouseEventArgs e)
        {
            Graphics gra = null;
            Graphics gra2 = null;
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    // With panel3 open, Enter activates the hidden button1, whose click commits a
                    // typed limit.
                    AcceptButton = button1;
                    // Commits a pending typed limit on every left click, before the lens check can
                    // return early.
                    Check_Size(mSizeChenge);

                    //スコープ表示中は切り替えない
                    if(pictureBox2.Visible == true)
                        return;

                    // panel2 and panel3 are never both visible, and each click moves between none
                    // open, this panel open, and the other panel open. While the lens is up,
                    // pictureBox1_MouseMove has hidden one panel and recorded it in mEXState for
                    // MouseLeave to restore, so switching waits until the lens is gone.
                    if(panel2.Visible == false && panel3.Visible == false)	// 定型用紙
                    {
                        panel3.Visible = true;
                        // Each branch draws on a fresh clone of the base bar, so the icon reflects
                        // only the new state.
                        pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                        gra = Graphics.FromImage(pictureBox13.Image);
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_ovr, 316, 0, 22, 18);
                    }
                    else if(panel2.Visible == true && panel3.Visible == false)	// 文字数
                    {
                        panel3.Visible = true;
                        panel2.Visible = false;
                        pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                        gra = Graphics.FromImage(pictureBox13.Image);
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_nor, 316, 0, 22, 18);
                        // Switching from the text panel also resets the text bar to its open icon,
                        // because panel2 is now hidden.
                        pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                        gra2 = Graphics.FromImage(pictureBox15.Image);
                        gra2.DrawImage(global::cocodori.Properties.Resources.print_bar_open_nor, 316, -1, 22, 18);
                    }
                    else if(panel2.Visible == false && panel3.Visible == true)	// 定型を閉じる
                    {
                        panel3.Visible = false;
                        pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                        gra = Graphics.FromImage(pictureBox13.Image);
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_ovr, 316, 0, 22, 18);
                    }
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-26",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();

                if( gra2 != null)
                    gra2.Dispose();
            }
        }

        //------------------------------------------------------------
        //	文字数
        //------------------------------------------------------------
        private void pictureBox15_MouseClick(object sender, MouseEventArgs e)
        {
            Graphics gra = null;
            Graphics gra2 = null;
            Graphics gra3 = null;
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    // Cleared while the text panel is open, so Enter is not taken by button1.
                    AcceptButton = null;
                    Check_Size(mSizeChenge);

                    //スコープ表示中は切り替えない
                    if(pictureBox2.Visible == true)
                        return;

                    if(panel2.Visible == false && panel3.Visible == false)	// 文字数
                    {
                        panel2.Visible = true;
                        pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                        gra = Graphics.FromImage(pictureBox15.Image);
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_ovr, 316, 0, 22, 18);
                    }
                    else if(panel2.Visible == true && panel3.Visible == false)	// 文字数を閉じる
                    {
                        panel2.Visible = false;
                        pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                        gra2 = Graphics.FromImage(pictureBox15.Image);
                        gra2.DrawImage(global::cocodori.Properties.Resources.print_bar_open_ovr, 316, 0, 22, 18);
                    }
                    else if(panel2.Visible == false && panel3.Visible == true)	// 定型用紙
                    {
                        // Opening the text panel from the custom panel resets the custom bar to
                        // its open icon.
                        panel2.Visible = true;
                        panel3.Visible = false;
                        pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                        gra = Graphics.FromImage(pictureBox15.Image);
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_ovr, 316, 0, 22, 18);
                        pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                        gra3 = Graphics.FromImage(pictureBox13.Image);
                        gra3.DrawImage(global::cocodori.Properties.Resources.print_bar_open_nor, 316, -1, 22, 18);
                    }
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-27",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();

                if( gra2 != null)
                    gra2.Dispose();

                if( gra3 != null)
                    gra3.Dispose();
            }
        }
		
		//------------------------------------------------------------
		//	定型＋連続・連続
		//------------------------------------------------------------
		private void userControl31_ModeChg(int pos)
		{
			try
			{
				pictureBox15.Focus();

				// The length limits apply only when mShot is SNAPSHOT.OFF (1), so their controls
				// are disabled for ON.
				if(pos == (int)SNAPSHOT.ON)
				{
                    userControl22.Enabled       = false;
                    userControl23.Enabled       = false;
                    label6.Enabled              = false;
                    label7.Enabled              = false;
				}
				else
				{
                    userControl22.Enabled       = true;
                    userControl23.Enabled       = true;
                    label6.Enabled              = true;
                    label7.Enabled              = true;
				}
                Check_Size(mSizeChenge);
				// mShot must be set before preview(), because preview() and Create1bppImage both
				// read it to choose the scratch height and the length clamp.
				mShot	= pos;
				preview();
				FocusPictureBox1();

			}
			catch(Exception ex)
			{
				Form0.ErrCodeMessage("F7-28",ex);
			}
		}

		
		
	
		//------------------------------------------------------------
		//	フォント名が変更された場合
		//------------------------------------------------------------
		private void userControlComboL21_SelIndexChg()
		{
			try
			{
                // The font is taken only when Form6.CheckComboBoxLimit accepts the combo.
                // Otherwise nothing changes and no redraw runs.
                if(Form6.CheckComboBoxLimit( userControlComboL21.comboBox1 ))
                {
                    Check_Size(mSizeChenge);
                    // The item text becomes the font name for later previews and for the settings
                    // saved at print time.
                    mFontName		= userControlComboL21.comboBox1.SelectedItem.ToString();
                    userControlComboL21.label1.Text	= mFontName;
                    preview();
                }
			}
			catch(Exception ex)
			{
				Form0.ErrCodeMessage("F7-29",ex);
			}
		}




        private void pictureBox10_MouseEnter(object sender, System.EventArgs e)
        {
            try
            {
                // These hover handlers reset the font combo's images first, so its highlighted
                // look does not stay after the pointer moves to another button.
                ClearFontImage();
                pictureBox10.Image	= global::cocodori.Properties.Resources.btn_settei_s_ovr;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-30",ex);
            }
        }

        private void pictureBox10_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                pictureBox10.Image	= global::cocodori.Properties.Resources.btn_settei_s_nor;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-31",ex);
            }
        }

        private void pictureBox10_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // A left press commits a pending limit and shows the pressed image. The settings
                // window opens on release in pictureBox10_MouseUp.
                if(e.Button == MouseButtons.Left)
                {
                    pictureBox15.Focus();
                    Check_Size(mSizeChenge);
                    pictureBox10.Image	= global::cocodori.Properties.Resources.btn_settei_s_prs;
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-32",ex);
            }
        }

        private void pictureBox9_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                switch( e.Button )
                {
                    case MouseButtons.Left:
                        break ;
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-33",ex);
            }
        }

        private void pictureBox9_MouseEnter(object sender, EventArgs e)
        {
        }

        private void pictureBox9_MouseLeave(object sender, EventArgs e)
        {
        }

        private void pictureBox8_MouseEnter(object sender, EventArgs e)
        {
            try
            {

                ClearFontImage();
                pictureBox8.Image	= global::cocodori.Properties.Resources.btn_print2_ovr;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-36",ex);
            }
        }

        private void pictureBox8_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                pictureBox8.Image	= global::cocodori.Properties.Resources.btn_print2_nor;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-37",ex);
            }
        }

        private void pictureBox8_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {

                if(e.Button == MouseButtons.Left)
                {
                    pictureBox15.Focus();
                    // Empty numeric boxes are refilled with the current values before printing.
                    CheckTextBox(userControl21.textBox1, mPrintNum.ToString());
                    CheckTextBox(userControl24.textBox1, mFontNum.ToString());
                    Check_Size(mSizeChenge);
                    pictureBox8.Image	= global::cocodori.Properties.Resources.btn_print2_prs;
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-38",ex);
            }
        }

        private void pictureBox7_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ClearFontImage();
                pictureBox7.Image	= global::cocodori.Properties.Resources.btn_tojiru_ovr;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-39",ex);
            }
        }

        private void pictureBox7_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                pictureBox7.Image	= global::cocodori.Properties.Resources.btn_tojiru_nor;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-40",ex);
            }
        }

        private void pictureBox7_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {

                if(e.Button == MouseButtons.Left)
                {
                    // The close button commits a pending limit on press and again on release.
                    Check_Size(mSizeChenge);
                    pictureBox7.Image	= global::cocodori.Properties.Resources.btn_tojiru_prs;
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-41",ex);
            }
        }

        private void ClearFontImage()
        {
            try
            {
                // Resets both the combo's arrow picture and its label background to the normal
                // image.
                userControlComboL21.pictureBox1.Image =global::cocodori.Properties.Resources.pldn_l_nor;
                userControlComboL21.label1.Image	=global::cocodori.Properties.Resources.pldn_l_nor;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-42",ex);
            }
        }

        private void pictureBox13_MouseEnter(object sender, EventArgs e)
        {
            Graphics gra = null;
            try
            {
                ClearFontImage();
                // Rebuilt from a clone on every enter, so the icon drawn depends only on whether
                // panel3 is visible.
                pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                //画像合成
                gra = Graphics.FromImage(pictureBox13.Image);
                if( panel3.Visible == true )	// 定型用紙
                {
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_ovr, 316, 0, 22, 18);
                }
                else
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_ovr, 316, 0, 22, 18);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-43",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }

        private void pictureBox13_MouseLeave(object sender, EventArgs e)
        {
            Graphics gra = null;
            try
            {
                // On leave the normal icons return. The open icon uses y -1 like every other
                // print_bar_open_nor draw.
                pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                //画像合成
                gra = Graphics.FromImage(pictureBox13.Image);
                if( panel3.Visible == true )	// 定型用紙
                {
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_nor, 316, 0, 22, 18);
                }
                else
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_nor, 316, -1, 22, 18);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-44",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }

        private void pictureBox13_MouseDown(object sender, MouseEventArgs e)
        {
            Graphics gra = null;
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    pictureBox15.Focus();
                    // Shows the pressed look while the button is held. The panel itself changes
                    // only in the MouseClick handler.
                    Check_Size(mSizeChenge);

                    pictureBox13.Image	= (Image)mCustomBarCanvas.Clone();
                    //画像合成
                    gra = Graphics.FromImage(pictureBox13.Image);

                    //----定形用紙
                    if( panel3.Visible == true )
                    {
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_prs, 316, 0, 22, 18);
                    }
                    else
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_prs, 316, 0, 22, 18);
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-45",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }

        private void pictureBox15_MouseEnter(object sender, EventArgs e)
        {
            Graphics gra = null;
            try
            {
                ClearFontImage();
                // Same pattern as the custom bar, keyed on panel2's visibility instead of
                // panel3's.
                pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                //画像合成
                gra = Graphics.FromImage(pictureBox15.Image);
                if( panel2.Visible == true )	// 文字数
                {
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_ovr, 316, 0, 22, 18);
                }
                else
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_ovr, 316, 0, 22, 18);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-46",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }

        private void pictureBox15_MouseLeave(object sender, EventArgs e)
        {
            Graphics gra = null;
            try
            {
                pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                //画像合成
                gra = Graphics.FromImage(pictureBox15.Image);
                if( panel2.Visible == true )	// 文字数
                {
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_nor, 316, 0, 22, 18);
                }
                else
                    gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_nor, 316, -1, 22, 18);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-47",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }

        private void pictureBox15_MouseDown(object sender, MouseEventArgs e)
        {
            Graphics gra = null;
            try
            {
                if(e.Button == MouseButtons.Left)
                {
                    pictureBox15.Focus();
                    // Commits a pending limit on press, before the pressed icon is drawn from a
                    // fresh clone.
                    Check_Size(mSizeChenge);

                    pictureBox15.Image	= (Image)mTextBarCanvas.Clone();
                    //画像合成
                    gra = Graphics.FromImage(pictureBox15.Image);

                    if( panel2.Visible == true )	// 文字数
                    {
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_close_prs, 316, 0, 22, 18);
                    }
                    else
                        gra.DrawImage(global::cocodori.Properties.Resources.print_bar_open_prs, 316, 0, 22, 18);
                    FocusPictureBox1();
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-48",ex);
            }
            finally
            {
                /* マルチ処理の兼ね合いで */
                if( gra != null)
                    gra.Dispose();
            }
        }

        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                // Entering the preview commits a pending typed limit, so the image under the lens
                // already reflects it.
                Check_Size(mSizeChenge);
                ClearFontImage();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-49",ex);
            }
        }

        /// <summary>
        /// Drops empty lines and ends every kept line with Environment.NewLine, so "a\r\n\r\nb"
        /// becomes "a\r\nb\r\n". Lines holding only spaces are kept. An empty string returns an
        /// empty string; null makes StringReader throw, and the result is null.
        /// </summary>
        public static string DeleteCRLFString(string instring)
        {
            System.IO.StringReader theReader = null;
            try
            {
                string outstring="";
                theReader = new System.IO.StringReader(instring);
                // Peek returns -1 only at the end, so the loop also reads a last line that has no
                // line break.
                while(theReader.Peek()>-1)
                {
                    string theLine = theReader.ReadLine();
                    // ReadLine strips the line break whether it is \r\n, \n or \r, so every empty
                    // line arrives with Length 0.
                    if(theLine.Length>0){
                        outstring = outstring + theLine + Environment.NewLine;
                    }
                }

                return outstring; 
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-50",ex);
                return null;
            }
            finally
            {
                if(theReader != null)
                    theReader.Close();
            }
        }

        private void userControl22_Leave(object sender, EventArgs e)
        {
            try
            {
                // Leave always passes MAX, but preview() still runs only when a typed change is
                // pending in mSizeChenge.
                Check_Size((int)SizeMode.MAX);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-51",ex);
            }

        }

        private void userControl23_Leave(object sender, EventArgs e)
        {
            try
            {
                Check_Size((int)SizeMode.MIN);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-52",ex);
            }
        }

        /// <summary>
        /// Commits a typed paper-length limit. mode is a SizeMode value: callers pass either
        /// mSizeChenge, or MAX and MIN from the arrow and Leave handlers. Called with NONE,
        /// it only resets mSizeChenge.
        /// </summary>
        private void Check_Size(int mode)
        {
            try
            {
                int new_value;

                switch(mode)
                {
                    // The maximum is clamped to 40..250, and the minimum is then held between 40
                    // and that maximum. A typed minimum of 300 with a maximum of 200 becomes 200.
                    case (int)SizeMode.MIN:
                        if(mFixedMax<=MIN_PAPER_LENGTH)
                            mFixedMax = MIN_PAPER_LENGTH;

                        if(mFixedMax >= MAX_PAPER_LENGTH)
                            mFixedMax = MAX_PAPER_LENGTH;

                        // The clamped maximum is written back before the minimum is clamped
                        // against it. With a maximum of 40 or less, the minimum also ends at 40.
                        userControl22.textBox1.Text	= mFixedMax.ToString();

                            //----MIN<=MAX
                            if(mFixedMin <= MIN_PAPER_LENGTH )
                                mFixedMin	= MIN_PAPER_LENGTH ;

                            // Example: a minimum of 20 with a maximum of 100 rises to 40, and a
                            // minimum of 120 with a maximum of 100 drops to 100.
                            if(mFixedMin >= mFixedMax)
                                mFixedMin	= mFixedMax ;

                        userControl23.textBox1.Text	= mFixedMin.ToString();
                        break;

                    // Clamps the minimum to 40..250 first, then raises the maximum to at least the
                    // minimum, then clamps the maximum. Afterwards 40 ≤ min ≤ max ≤ 250 holds, so
                    // a typed maximum of 30 with a minimum of 60 becomes 60.
                    case (int)SizeMode.MAX:


                        if(mFixedMin <= MIN_PAPER_LENGTH)
                            mFixedMin = MIN_PAPER_LENGTH;

                        if(mFixedMin >= MAX_PAPER_LENGTH)
                            mFixedMin = MAX_PAPER_LENGTH;

                        userControl23.textBox1.Text	= mFixedMin.ToString();

                        if(mFixedMax<=mFixedMin)
                            mFixedMax = mFixedMin;

                        if(mFixedMax<=MIN_PAPER_LENGTH)
                            mFixedMax = MIN_PAPER_LENGTH;

                        if(mFixedMax >= MAX_PAPER_LENGTH)
                            mFixedMax = MAX_PAPER_LENGTH;

                        userControl22.textBox1.Text	= mFixedMax.ToString();

                        break;

                    // ALL chooses its branch from the pending change rather than from mode, and it
                    // never redraws.
                    case (int)SizeMode.ALL:

                        // Repeats the MIN and MAX cases above, choosing between them by
                        // mSizeChenge.
                        if(mSizeChenge == (int)SizeMode.MIN)
                        {
                            if(mFixedMax<=MIN_PAPER_LENGTH)
                                mFixedMax = MIN_PAPER_LENGTH;

                            if(mFixedMax >= MAX_PAPER_LENGTH)
                                mFixedMax = MAX_PAPER_LENGTH;

                            userControl22.textBox1.Text	= mFixedMax.ToString();

                            if(mFixedMin <= MIN_PAPER_LENGTH)
                                mFixedMin = MIN_PAPER_LENGTH;

                            if(mFixedMin >= mFixedMax)
                                mFixedMin = mFixedMax;

                            userControl23.textBox1.Text	= mFixedMin.ToString();

                        }
                        else if(mSizeChenge == (int)SizeMode.MAX)
                        {
                            if(mFixedMin <= MIN_PAPER_LENGTH)
                                mFixedMin = MIN_PAPER_LENGTH;

                            if(mFixedMin >= MAX_PAPER_LENGTH)
                                mFixedMin = MAX_PAPER_LENGTH;

                            userControl23.textBox1.Text	= mFixedMin.ToString();

                            if(mFixedMax<=mFixedMin)
                                mFixedMax = mFixedMin;

                            if(mFixedMax<=MIN_PAPER_LENGTH)
                                mFixedMax = MIN_PAPER_LENGTH;

                            if(mFixedMax >= MAX_PAPER_LENGTH)
                                mFixedMax = MAX_PAPER_LENGTH;

                            userControl22.textBox1.Text	= mFixedMax.ToString();

                        }


                        break;
                }

                // preview() reruns only for MAX, MIN or FIX while a typed change was pending; NONE
                // and ALL never redraw. mSizeChenge is cleared in every case, so a second call
                // does nothing.
                new_value = mSizeChenge;

                mSizeChenge = (int)SizeMode.NONE;

                if(mode != (int)SizeMode.ALL)
                {
                    if(mode !=(int)SizeMode.NONE)
                    {
                        if(new_value != (int)SizeMode.NONE)
                        {
                            preview();
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-53",ex);
            }

        }

        /// <summary>
        /// button1 is zero-sized and sits outside the client area; it is reached only as the
        /// AcceptButton.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // While panel3 is open, Enter reaches this handler and commits a typed length,
                // which redraws the preview.
                Check_Size(mSizeChenge);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-54",ex);
            }


        }
        private void PreviewShotNote(int ShotAction)
        {
            try
            {
                bool isEnable = true;

                if(ShotAction == (int)SNAPSHOT.ON)
                    isEnable =false;

                userControl22.Enabled		= isEnable;
                userControl23.Enabled		= isEnable;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-55",ex);
            }

        }

		private void pictureBox12_MouseLeave(object sender, EventArgs e)
		{
			try
			{
				pictureBox12.Image	= cocodori.Properties.Resources.btn_shortcut_s_nor;
			}
			catch(Exception ex)
			{
				Form0.ErrCodeMessage("F7-56",ex);
			}
		}

		private void pictureBox12_MouseEnter(object sender, EventArgs e)
		{
			try
			{
				pictureBox12.Image	= cocodori.Properties.Resources.btn_shortcut_s_ovr;
			}
			catch(Exception ex)
			{
				Form0.ErrCodeMessage("F7-57",ex);
			}
		}

		private void pictureBox12_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
                if( e.Button == MouseButtons.Left )
                {
                    pictureBox15.Focus();
                    pictureBox12.Image	= cocodori.Properties.Resources.btn_shortcut_s_prs;
                    FocusPictureBox1();
                }
			}
			catch(Exception ex)
			{
				Form0.ErrCodeMessage("F7-58",ex);
			}
		}

		private void pictureBox12_MouseUp(object sender, MouseEventArgs e)
		{
			try
			{
                if( e.Button == MouseButtons.Left )
                {
                    pictureBox12.Image	= cocodori.Properties.Resources.btn_shortcut_s_nor;
                    // Releasing the button restores its normal image and calls
                    // Form6.LoadMyFavorite. Unlike the other buttons, nothing is committed here.
                    Form6.LoadMyFavorite();
                }


			}
			catch(Exception ex)
			{
				Form0.ErrCodeMessage("F7-59",ex);
			}
		}

		private void pictureBox12_MouseClick(object sender, MouseEventArgs e)
		{

		}
        //------------------------------------------------------------
        //	設定値からデフォルト値をセット
        //------------------------------------------------------------
        private void GetDefaultReload()
        {
            // Values read here are not range-checked until Check_Size or the numeric handlers run.
            // TxtShotNote true maps to SNAPSHOT.ON (0).
            try
            {
                mFontNum                    = Settings.Default.TxtFontSize;
                mFontName                   = Settings.Default.TxtFontName;
                mFixedMax	                = Settings.Default.TxtMaxSize;
                mFixedMin                   = Settings.Default.TxtMinSize;

                if(Settings.Default.TxtShotNote==true)
                {
                    mShot = (int)SNAPSHOT.ON;
                }
                else
                {
                    mShot = (int)SNAPSHOT.OFF;
                }
                // IconChg receives the loaded mode, so the toggle control starts in the matching
                // state.
                userControl31.IconChg = mShot;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-61",ex);
            }
        }

        //------------------------------------------------------------
        //	ユーザーで変更された更新値を、設定のデフォルト値にセットする
        //------------------------------------------------------------
        private void SetDefaultValue()
        {
            try
            {

                int	iShotMode	=(int)SNAPSHOT.ON;
                bool	bShotNote	=false;
                //----値をセットする
                Settings.Default.TxtFontSize    =  mFontNum;
                Settings.Default.TxtFontName    =  mFontName;
                Settings.Default.TxtMaxSize     =  mFixedMax;
                Settings.Default.TxtMinSize     =  mFixedMin;


                // true=定形：false=連続
                if(mShot == (int)SNAPSHOT.OFF)
                {
                    //定形
                    iShotMode	= (int)SNAPSHOT.OFF;
                    bShotNote	= false;

                }
                else
                {
                    //連続
                    iShotMode	=  (int)SNAPSHOT.ON;
                    bShotNote	= true;
                }
                // mShot 1 is stored as false and any other value as true, which matches how
                // GetDefaultReload reads it back. IconChg receives mShot's own value.
                Settings.Default.TxtShotNote    = bShotNote;
                userControl31.IconChg           = iShotMode;

                // Save stores the values, so GetDefaultReload and SaveTextToBMP read them after
                // their next Reload.
                Settings.Default.Save();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-62",ex);
            }
        }

        private void CheckTextBox(TextBox tb, string defaultval)
        {
            try
            {
                // Only an empty box is refilled; any other text, including spaces, is left as it
                // is.
                if(tb.Text.Length ==0)
                {
                    tb.Text = defaultval;
                }
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-63",ex);
            }
        }

        private void userControl24_Leave(object sender, EventArgs e)
        {
            try
            {
                CheckTextBox(userControl24.textBox1, mFontNum.ToString());
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-64",ex);
            }
        }

        private void userControl21_Leave(object sender, EventArgs e)
        {
            try
            {
                CheckTextBox(userControl21.textBox1, mPrintNum.ToString());
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-65",ex);
            }
        }


        //臨時
        private void InitObject()
        {
            try
            {
                // The text box is 223 pixels tall and panel2 is 8 pixels taller, at 231.
                int target_height = 223;

                textBox1.Height		= target_height;
                panel2.Height		= target_height + 8;

                // IME is turned off for the four numeric boxes.
                userControl21.textBox1.ImeMode = ImeMode.Disable;
                userControl22.textBox1.ImeMode = ImeMode.Disable;
                userControl23.textBox1.ImeMode = ImeMode.Disable;
                userControl24.textBox1.ImeMode = ImeMode.Disable;

                //編集ボタンをグレー色にする
                Form6.ChageGrayIcon(Form6.GRAY_METHOD.TO_GRAY, pictureBox9, global::cocodori.Properties.Resources.btn_henshu_nor);
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-66",ex);
            }
        }

        //------------------------------------------------------------
        //	サマリフォームに用紙変更メッセージを送る
        //------------------------------------------------------------
        public static void ChangePrintPaper()
        {
            try
            {


                // Only slot 6 of Form1.FormArray is signalled, and nothing happens when it is
                // empty.
                if( Form1.FormArray[6] != null )
                {
                    Form frm = Form1.FormArray[6];
                    mReqChangePaper = true;

                    // Invalidate queues a repaint of that form, and Form7_Paint acts on the flag
                    // when it runs.
                    frm.Invalidate();
                }

            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-67",ex);
            }
        }

        private void Form7_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Both flags are static and are set by static methods called from other windows,
                // and the work runs on this form's next Paint. ChangePrintPaper invalidates the
                // form but ChangeSpaceCheck does not, so a space change waits for the next repaint
                // from any cause.
                if(mReqChangeSpace)
                {
                    // With the check on, empty lines are removed from the untouched source, or
                    // from the current text once it has been edited.
                    if( Form6.SpaceCheck)   // スペース入りにチェックが入っていなければ
                    {
                        if(!TextChaged)
                            textBox1.Text= DeleteCRLFString(mRirekiReBuff);
                        else
                            textBox1.Text= DeleteCRLFString(textBox1.Text);

                    }
                    else
                    {
                        // With the check off and the text edited, the current text is kept, and
                        // lines removed earlier are not restored.
                        if(!TextChaged)
                            textBox1.Text= mRirekiReBuff;
                    }
                    textBox1.ForeColor = Color.Black;

                    // Assigning Text raises TextChanged, which already calls preview(); this call
                    // covers text that did not change.
                    preview();

                    // Each flag is cleared after its work, so an exception above leaves it set for
                    // the next Paint.
                    mReqChangeSpace = false;
                }
                if(mReqChangePaper)
                {
                    LabelThermalPaper();
                    mReqChangePaper =  false;
                }

            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-68",ex);
            }
        }

        private void LabelThermalPaper()
        {
            try
            {
            // The label combines the paper name from Form6, the fixed 75 mm width and
            // pictureBox2's height / 8. The minimum of 208 rows gives 208 + 112 = 320, shown as
            // 40.0 mm.
            string space = " ";
            // Shows the length at 8 rows per mm with one decimal, so a height of 2000 reads 250.0.
            label1.Text = space + Form6.GetThermalPaper()+ space + space + PAPER_WIDTH + space +"x" + space + (((double)(form_debug.pictureBox2.Height) / 8.0f)).ToString("F1") + space + "mm";
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-69",ex);
            }


        }

        //------------------------------------------------------------
        //	サマリフォームに改行・空白文字変更メッセージを送る
        //------------------------------------------------------------
        public static void ChangeSpaceCheck()
        {
            try
            {
                mReqChangeSpace = true; 
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-71",ex);
            }
        }

        private void FocusPictureBox1()
        {
            try
            {
                if(pictureBox1.Focused)
                    return;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-72",ex);
            }

        }

        private void Form7_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // The designer wires this handler to the panels, labels and several picture boxes,
                // so a click on those parts of the window calls pictureBox15.Focus().
                pictureBox15.Focus();
                FocusPictureBox1();
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-85",ex);
            }
        }

        private void pictureBox10_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                if(e.Button == MouseButtons.Left)
                {

                    Check_Size(mSizeChenge);


                    // Form6 is created only while slot 5 is empty; otherwise the existing instance
                    // is shown again.
                    if (Form1.FormArray[5] == null)
                    {
                        Form1.FormArray[5] = new Form6();
                    }

                    //保存された設定値をリロード
                    Settings.Default.Reload();

                    // Show is not modal, so this form stays usable while Form6 is open.
                    // ReqActiveWindows is then given that window.
                    Form1.FormArray[5].Show();
                    Form6.ReqActiveWindows(Form1.FormArray[5]);

                }

            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-86",ex);
            }
        }

        // GET:画像引数関数
        internal static void SaveTextToBMP(string filename)
        {
            
            Bitmap	bitmap	= null;
            Bitmap	printCanvas	= null;
            Graphics gra = null;
            // Static and independent of any open Form7: the text comes from the clipboard and the
            // font from saved settings after Reload. Rows past 700 are cut off. Blank text leaves
            // a height of 0, and any failure is reported without a file. Clipboard access requires
            // an STA thread.
            try
            {

                //高さを可変にしたため、一時的に大きなサイズの画像で描画する。
                int tmp_height = 700;

                    //------------------------------------------------------------
                    //	改行・空白文字処理
                    //------------------------------------------------------------
                    //----null文字は削除
                    string text = "";
                    // Applies the same empty-line rule as the form, using Form6.SpaceCheck at the
                    // time of the call.
                    if(Form6.SpaceCheck )	//  スペース入りにチェックが入っていなければ
                    {
                        text = DeleteCRLFString( Clipboard.GetText() );
                    }
                    else
                    {
                        text = Clipboard.GetText();
                    }
                    // Tabs are removed, as preview() does for the text box.
                    text = text.Replace("\t", "");

                // A new 576 x 700 bitmap is 32bpp ARGB and fully transparent, which
                // Create1bppImage_Get2 needs to tell ink from paper by alpha.
                bitmap	= new Bitmap(PRINTAREA_X , tmp_height );
                gra = Graphics.FromImage(bitmap);

                //-----設定値から開く--------------
                Settings.Default.Reload();
                // Read after Reload, so the font is the last one saved.
                UInt32 target_font				= Settings.Default.TxtFontSize;		// フォントサイズ
                string target_font_name		= Settings.Default.TxtFontName;		// フォント名

                Rectangle drawRect = new Rectangle(0,0,bitmap.Width,bitmap.Height);
                StringFormat drawFormat		= new StringFormat();
                drawFormat.Trimming			= StringTrimming.Word;
                drawFormat.Alignment		= StringAlignment.Near;
                drawFormat.FormatFlags		= StringFormatFlags.NoFontFallback;
                Font drawFont					= new Font(target_font_name, target_font);
                //---- 文字列を描画
                gra.DrawString(text, drawFont, Brushes.Black, drawRect, drawFormat);

                //----　２値化
                printCanvas	= Create1bppImage_Get2( bitmap );

                //----保存----
                printCanvas.Save( filename , System.Drawing.Imaging.ImageFormat.Bmp );

                }
                catch(Exception ex)
                {
                    Form0.ErrCodeMessage("F7-87",ex);
                }
                finally
                {
                    /* マルチ処理の兼ね合いで */
                    if( gra != null)
                        gra.Dispose();

                    if(bitmap != null)
                        bitmap.Dispose();

                    if(printCanvas != null)
                        printCanvas.Dispose();
                }
        }



        /// <summary>
        /// Uses the same packing as Create1bppImage, but always crops to the last inked row and
        /// ignores mShot and the length limits. Blank input gives a height of 0, which Bitmap
        /// rejects, so the method returns null.
        /// </summary>
        internal static Bitmap Create1bppImage_Get2(Bitmap img)
        {
            try
            {
                //------------------
                //	2値化処理
                //------------------
                int targetWidth, targetHeight;

                targetWidth		= img.Width;
                targetHeight	= img.Height;

                //256階調グレースケール(アルファ8bit)に変換してデータを取得
                byte[] imgData = new byte[targetWidth * targetHeight * 4];
                BitmapData bmpData	= img.LockBits(new Rectangle(Point.Empty, img.Size),
                    ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(bmpData.Scan0, imgData, 0, imgData.Length);
                img.UnlockBits(bmpData);

                // A local height, so this static version does not touch any form's mPrintHigh.
                int	printHigh	 = 0;

                printHigh =0;
                bool flg = false;
                for (int iy=targetHeight-1; iy >=0; iy--)
                {
                    for (int ix=targetWidth-1; ix >=0; ix--)
                    {
                        if( ( imgData[(iy * targetWidth + ix) * 4 + 3] != 0) && (printHigh < iy) )
                        {
                            printHigh = iy + 1;
                            flg =true;
                            break;
                        }
                    }
                    if(flg) break;
                }

                if(targetHeight < printHigh )
                {
                    printHigh = targetHeight;
                }

                // The height is the last inked row plus one. Text ending on row 299 gives a 576 x
                // 300 file.
                Bitmap dest = new Bitmap(img.Width, printHigh, PixelFormat.Format1bppIndexed);
                BitmapData destData	= dest.LockBits(new Rectangle(Point.Empty, dest.Size),
                    ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);
                byte[] buff = new byte[(destData.Width + 7) / 8];
                for (int iy=0; iy < printHigh; iy++)
                {
                    for (int ix=0; ix<destData.Width; ix++)
                    {
                        if (ix % 8 == 0) buff[ix / 8] = 0;
                        if (imgData[(iy * targetWidth + ix) * 4 + 3] == 0)
                        {
                            //前景色(白)1
                            buff[ix / 8] |= (byte)(0x80 >> (ix % 8));
                        }
                    }
                    Marshal.Copy(buff, 0, (IntPtr)((long)destData.Scan0 + destData.Stride * iy), buff.Length);
                }
                // The palette order is the same as in Create1bppImage: index 0 is black for ink
                // and index 1 is white for paper.
                ColorPalette dstPal = dest.Palette;
                dstPal.Entries[0] = Color.Black;
                dstPal.Entries[1] = Color.White;
                dest.Palette = dstPal;
                dest.UnlockBits(destData); 
                return dest;
            }
            catch(Exception ex)
            {
                Form0.ErrCodeMessage("F7-4",ex);
                return null;
            }
        }
		#endregion;
		
        #region Windows フォーム デザイナ生成コード
        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Disposes the container created in InitializeComponent before the base form cleans up
            // its controls.
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
		#region Windows Form Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form7));
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.userControlComboL21 = new cocodori.UserControlComboL2();
            this.userControl23 = new cocodori.UserControlNumeric();
            this.userControl22 = new cocodori.UserControlNumeric();
            this.userControl24 = new cocodori.UserControlNumeric();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.userControl31 = new cocodori.UserControlTgl();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox15 = new System.Windows.Forms.PictureBox();
            this.pictureBox14 = new System.Windows.Forms.PictureBox();
            this.pictureBox16 = new System.Windows.Forms.PictureBox();
            this.pictureBox17 = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.userControl21 = new cocodori.UserControlNumeric();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.pictureBox12);
            this.panel1.Controls.Add(this.pictureBox10);
            this.panel1.Controls.Add(this.pictureBox9);
            this.panel1.Controls.Add(this.pictureBox8);
            this.panel1.Controls.Add(this.pictureBox7);
            this.panel1.Location = new System.Drawing.Point(414, 412);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(338, 56);
            this.panel1.TabIndex = 21;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox12
            // 
            this.pictureBox12.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox12.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox12.Image = global::cocodori.Properties.Resources.btn_shortcut_s_nor;
            this.pictureBox12.Location = new System.Drawing.Point(43, 14);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(30, 30);
            this.pictureBox12.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox12.TabIndex = 7;
            this.pictureBox12.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox12, "URLショートカットに入力されたURLをブラウザで表示します");
            this.pictureBox12.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox12_MouseClick);
            this.pictureBox12.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox12_MouseDown);
            this.pictureBox12.MouseEnter += new System.EventHandler(this.pictureBox12_MouseEnter);
            this.pictureBox12.MouseLeave += new System.EventHandler(this.pictureBox12_MouseLeave);
            this.pictureBox12.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox12_MouseUp);
            // 
            // pictureBox10
            // 
            this.pictureBox10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox10.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox10.Image = global::cocodori.Properties.Resources.btn_settei_s_nor;
            this.pictureBox10.Location = new System.Drawing.Point(7, 14);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(30, 30);
            this.pictureBox10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox10.TabIndex = 3;
            this.pictureBox10.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox10, "設定画面を開きます");
            this.pictureBox10.MouseClick += new System.Windows.Forms.MouseEventHandler(this.setting_MouseClick);
            this.pictureBox10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox10_MouseDown);
            this.pictureBox10.MouseEnter += new System.EventHandler(this.pictureBox10_MouseEnter);
            this.pictureBox10.MouseLeave += new System.EventHandler(this.pictureBox10_MouseLeave);
            this.pictureBox10.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox10_MouseUp);
            // 
            // pictureBox9
            // 
            this.pictureBox9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox9.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox9.Image = global::cocodori.Properties.Resources.btn_henshu_nor;
            this.pictureBox9.Location = new System.Drawing.Point(79, 14);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(66, 30);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox9.TabIndex = 4;
            this.pictureBox9.TabStop = false;
            this.pictureBox9.MouseClick += new System.Windows.Forms.MouseEventHandler(this.edit_MouseClick);
            this.pictureBox9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox9_MouseDown);
            this.pictureBox9.MouseEnter += new System.EventHandler(this.pictureBox9_MouseEnter);
            this.pictureBox9.MouseLeave += new System.EventHandler(this.pictureBox9_MouseLeave);
            // 
            // pictureBox8
            // 
            this.pictureBox8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox8.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox8.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox8.Image = global::cocodori.Properties.Resources.btn_print2_nor;
            this.pictureBox8.Location = new System.Drawing.Point(162, 14);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(82, 30);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox8.TabIndex = 5;
            this.pictureBox8.TabStop = false;
            this.pictureBox8.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox8_MouseUp);
            this.pictureBox8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox8_MouseDown);
            this.pictureBox8.MouseEnter += new System.EventHandler(this.pictureBox8_MouseEnter);
            this.pictureBox8.MouseLeave += new System.EventHandler(this.pictureBox8_MouseLeave);
            // 
            // pictureBox7
            // 
            this.pictureBox7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox7.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox7.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox7.Image = global::cocodori.Properties.Resources.btn_tojiru_nor;
            this.pictureBox7.Location = new System.Drawing.Point(250, 14);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(82, 30);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox7.TabIndex = 6;
            this.pictureBox7.TabStop = false;
            this.pictureBox7.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox7_MouseDown);
            this.pictureBox7.MouseEnter += new System.EventHandler(this.pictureBox7_MouseEnter);
            this.pictureBox7.MouseLeave += new System.EventHandler(this.pictureBox7_MouseLeave);
            this.pictureBox7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox7_MouseUp);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.userControlComboL21);
            this.panel3.Controls.Add(this.userControl23);
            this.panel3.Controls.Add(this.userControl22);
            this.panel3.Controls.Add(this.userControl24);
            this.panel3.Controls.Add(this.label11);
            this.panel3.Controls.Add(this.label10);
            this.panel3.Controls.Add(this.userControl31);
            this.panel3.Controls.Add(this.label9);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Location = new System.Drawing.Point(3, 92);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(344, 193);
            this.panel3.TabIndex = 26;
            this.panel3.Visible = false;
            this.panel3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // userControlComboL21
            // 
            this.userControlComboL21.Location = new System.Drawing.Point(107, 54);
            this.userControlComboL21.Name = "userControlComboL21";
            this.userControlComboL21.Size = new System.Drawing.Size(186, 32);
            this.userControlComboL21.TabIndex = 4;
            this.userControlComboL21.SelIndexChg += new cocodori.UserControlComboL2.SelectedIndexChangedHandler(this.userControlComboL21_SelIndexChg);
            // 
            // userControl23
            // 
            this.userControl23.BackColor = System.Drawing.Color.White;
            this.userControl23.Location = new System.Drawing.Point(258, 109);
            this.userControl23.Name = "userControl23";
            this.userControl23.Size = new System.Drawing.Size(82, 26);
            this.userControl23.TabIndex = 6;
            this.userControl23.UpChg += new cocodori.UserControlNumeric.UpHandler(this.userControl23_UpChg);
            this.userControl23.DownChg += new cocodori.UserControlNumeric.DownHandler(this.userControl23_DownChg);
            this.userControl23.TextChg += new cocodori.UserControlNumeric.TextChgHandler(this.userControl23_TextChg);
            this.userControl23.Leave += new System.EventHandler(this.userControl23_Leave);
            // 
            // userControl22
            // 
            this.userControl22.BackColor = System.Drawing.Color.White;
            this.userControl22.Location = new System.Drawing.Point(141, 109);
            this.userControl22.Name = "userControl22";
            this.userControl22.Size = new System.Drawing.Size(82, 26);
            this.userControl22.TabIndex = 5;
            this.userControl22.UpChg += new cocodori.UserControlNumeric.UpHandler(this.userControl22_UpChg);
            this.userControl22.DownChg += new cocodori.UserControlNumeric.DownHandler(this.userControl22_DownChg);
            this.userControl22.TextChg += new cocodori.UserControlNumeric.TextChgHandler(this.userControl22_TextChg);
            this.userControl22.Leave += new System.EventHandler(this.userControl22_Leave);
            // 
            // userControl24
            // 
            this.userControl24.BackColor = System.Drawing.Color.White;
            this.userControl24.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.userControl24.Location = new System.Drawing.Point(108, 24);
            this.userControl24.Name = "userControl24";
            this.userControl24.Size = new System.Drawing.Size(82, 26);
            this.userControl24.TabIndex = 3;
            this.userControl24.UpChg += new cocodori.UserControlNumeric.UpHandler(this.userControl24_UpChg);
            this.userControl24.DownChg += new cocodori.UserControlNumeric.DownHandler(this.userControl24_DownChg);
            this.userControl24.TextChg += new cocodori.UserControlNumeric.TextChgHandler(this.userControl24_TextChg);
            this.userControl24.Leave += new System.EventHandler(this.userControl24_Leave);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label11.ForeColor = System.Drawing.Color.Black;
            this.label11.Location = new System.Drawing.Point(290, 157);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(30, 13);
            this.label11.TabIndex = 38;
            this.label11.Text = "OFF";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Location = new System.Drawing.Point(214, 157);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(24, 13);
            this.label10.TabIndex = 37;
            this.label10.Text = "ON";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label10.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // userControl31
            // 
            this.userControl31.BackColor = System.Drawing.Color.White;
            this.userControl31.Location = new System.Drawing.Point(248, 157);
            this.userControl31.Name = "userControl31";
            this.userControl31.Size = new System.Drawing.Size(36, 16);
            this.userControl31.TabIndex = 7;
            this.userControl31.ModeChg += new cocodori.UserControlTgl.ModeHandler(this.userControl31_ModeChg);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label9.ForeColor = System.Drawing.Color.Black;
            this.label9.Location = new System.Drawing.Point(106, 157);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(71, 13);
            this.label9.TabIndex = 36;
            this.label9.Text = "ショットノート";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label9.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label8.ForeColor = System.Drawing.Color.Black;
            this.label8.Location = new System.Drawing.Point(20, 157);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 13);
            this.label8.TabIndex = 35;
            this.label8.Text = "定格モード";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Location = new System.Drawing.Point(223, 115);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(37, 15);
            this.label7.TabIndex = 33;
            this.label7.Text = "最小";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label6.ForeColor = System.Drawing.Color.Black;
            this.label6.Location = new System.Drawing.Point(106, 115);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 15);
            this.label6.TabIndex = 32;
            this.label6.Text = "最大";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(20, 115);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 13);
            this.label4.TabIndex = 29;
            this.label4.Text = "印刷長";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(19, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 13);
            this.label3.TabIndex = 28;
            this.label3.Text = "フォント";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.pictureBox2);
            this.panel5.Location = new System.Drawing.Point(3, 291);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(338, 220);
            this.panel5.TabIndex = 28;
            this.panel5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.White;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Location = new System.Drawing.Point(72, 20);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 200);
            this.pictureBox2.TabIndex = 14;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Visible = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.panel2);
            this.flowLayoutPanel1.Controls.Add(this.panel4);
            this.flowLayoutPanel1.Controls.Add(this.panel3);
            this.flowLayoutPanel1.Controls.Add(this.panel5);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(411, 134);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(347, 566);
            this.flowLayoutPanel1.TabIndex = 25;
            this.flowLayoutPanel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.textBox1);
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(335, 56);
            this.panel2.TabIndex = 0;
            this.panel2.Visible = false;
            this.panel2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.ForeColor = System.Drawing.Color.Black;
            this.textBox1.Location = new System.Drawing.Point(15, 3);
            this.textBox1.MaxLength = 2147483647;
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(300, 42);
            this.textBox1.TabIndex = 2;
            this.textBox1.WordWrap = false;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pictureBox13);
            this.panel4.Location = new System.Drawing.Point(3, 65);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(337, 21);
            this.panel4.TabIndex = 27;
            // 
            // pictureBox13
            // 
            this.pictureBox13.Image = global::cocodori.Properties.Resources.print_bar_custom;
            this.pictureBox13.Location = new System.Drawing.Point(0, 0);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(338, 18);
            this.pictureBox13.TabIndex = 23;
            this.pictureBox13.TabStop = false;
            this.pictureBox13.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox13_MouseClick);
            this.pictureBox13.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox13_MouseDown);
            this.pictureBox13.MouseEnter += new System.EventHandler(this.pictureBox13_MouseEnter);
            this.pictureBox13.MouseLeave += new System.EventHandler(this.pictureBox13_MouseLeave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(433, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "印刷回数";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox11
            // 
            this.pictureBox11.Image = global::cocodori.Properties.Resources.print_bar_kihon;
            this.pictureBox11.Location = new System.Drawing.Point(414, 12);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(338, 18);
            this.pictureBox11.TabIndex = 7;
            this.pictureBox11.TabStop = false;
            this.pictureBox11.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Image = global::cocodori.Properties.Resources.preview_length_basex1_3;
            this.label1.Location = new System.Drawing.Point(20, 20);
            this.label1.MaximumSize = new System.Drawing.Size(287, 27);
            this.label1.MinimumSize = new System.Drawing.Size(287, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(287, 27);
            this.label1.TabIndex = 20;
            this.label1.Text = " 印刷紙：メモタイプ  75 x 204.5 mm";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox5.Image = global::cocodori.Properties.Resources.hard_2_3;
            this.pictureBox5.Location = new System.Drawing.Point(371, 80);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(27, 34);
            this.pictureBox5.TabIndex = 18;
            this.pictureBox5.TabStop = false;
            this.pictureBox5.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox4.Image = global::cocodori.Properties.Resources.hard_2_1;
            this.pictureBox4.Location = new System.Drawing.Point(24, 80);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(27, 34);
            this.pictureBox4.TabIndex = 17;
            this.pictureBox4.TabStop = false;
            this.pictureBox4.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(51, 102);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(247, 230);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox6.Image = global::cocodori.Properties.Resources.hard_2_2;
            this.pictureBox6.Location = new System.Drawing.Point(51, 80);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(320, 34);
            this.pictureBox6.TabIndex = 19;
            this.pictureBox6.TabStop = false;
            this.pictureBox6.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pictureBox3.Location = new System.Drawing.Point(12, 12);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(396, 456);
            this.pictureBox3.TabIndex = 16;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox15
            // 
            this.pictureBox15.Image = global::cocodori.Properties.Resources.print_bar_text;
            this.pictureBox15.Location = new System.Drawing.Point(414, 110);
            this.pictureBox15.Name = "pictureBox15";
            this.pictureBox15.Size = new System.Drawing.Size(338, 18);
            this.pictureBox15.TabIndex = 0;
            this.pictureBox15.TabStop = false;
            this.pictureBox15.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox15_MouseClick);
            this.pictureBox15.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox15_MouseDown);
            this.pictureBox15.MouseEnter += new System.EventHandler(this.pictureBox15_MouseEnter);
            this.pictureBox15.MouseLeave += new System.EventHandler(this.pictureBox15_MouseLeave);
            // 
            // pictureBox14
            // 
            this.pictureBox14.BackColor = System.Drawing.Color.White;
            this.pictureBox14.Location = new System.Drawing.Point(51, 102);
            this.pictureBox14.Name = "pictureBox14";
            this.pictureBox14.Size = new System.Drawing.Size(320, 320);
            this.pictureBox14.TabIndex = 29;
            this.pictureBox14.TabStop = false;
            this.pictureBox14.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            // 
            // pictureBox16
            // 
            this.pictureBox16.BackColor = System.Drawing.Color.Silver;
            this.pictureBox16.Location = new System.Drawing.Point(53, 422);
            this.pictureBox16.Name = "pictureBox16";
            this.pictureBox16.Size = new System.Drawing.Size(320, 2);
            this.pictureBox16.TabIndex = 30;
            this.pictureBox16.TabStop = false;
            // 
            // pictureBox17
            // 
            this.pictureBox17.BackColor = System.Drawing.Color.Silver;
            this.pictureBox17.Location = new System.Drawing.Point(371, 106);
            this.pictureBox17.Name = "pictureBox17";
            this.pictureBox17.Size = new System.Drawing.Size(2, 320);
            this.pictureBox17.TabIndex = 31;
            this.pictureBox17.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(-5, -5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(0, 0);
            this.button1.TabIndex = 32;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // userControl21
            // 
            this.userControl21.BackColor = System.Drawing.Color.White;
            this.userControl21.Location = new System.Drawing.Point(522, 60);
            this.userControl21.Name = "userControl21";
            this.userControl21.Size = new System.Drawing.Size(82, 26);
            this.userControl21.TabIndex = 1;
            this.userControl21.UpChg += new cocodori.UserControlNumeric.UpHandler(this.userControl21_UpChg);
            this.userControl21.DownChg += new cocodori.UserControlNumeric.DownHandler(this.userControl21_DownChg);
            this.userControl21.TextChg += new cocodori.UserControlNumeric.TextChgHandler(this.userControl21_TextChg);
            this.userControl21.Leave += new System.EventHandler(this.userControl21_Leave);
            // 
            // Form7
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(758, 480);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBox17);
            this.Controls.Add(this.pictureBox16);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.pictureBox14);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.userControl21);
            this.Controls.Add(this.pictureBox11);
            this.Controls.Add(this.pictureBox5);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.pictureBox15);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form7";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "印刷プレビュー ＜テキストモード＞";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form7_FormClosed);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Form7_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form7_MouseDown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox15)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox14)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox17)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        #endregion;
    }
}
