/*
 * Runs the resident tray part of the application. It is a hidden, borderless form whose tray icon
 * and context menu open the history, capture, text-preview, settings and product-info screens, and
 * its static helpers are also called from global hotkeys. Every screen lives in the shared
 * ten-slot Form1.FormArray: slot 0 holds the history form, 1 the capture form, 5 the settings
 * form, 6 the text preview and 9 the message form. Each open path first scans that array and
 * either brings an existing form forward or clears slots 0 and 5 before filling its own slot. The
 * constructor fixes the startup order: settings are upgraded and reloaded, hotkeys and USB
 * monitoring are registered, and only then is a window shown, chosen by the command-line argument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Remoting.Messaging;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace cocodori
{
/// <summary>
/// Form0
/// 
/// 共通的な関数は、本クラスに配置する。
/// （HotKeySetupの際に利用する都合で、staticにしています。）
/// 
/// </summary>
public class Form0 : System.Windows.Forms.Form
{
    /// <summary> 
    /// 必要なデザイナ変数です。
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    // ExitToolStripMenuItem メニューのためのコンポーネント
    private System.Windows.Forms.NotifyIcon notifyIcon1;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem end; // 終了:ToolStripMenuItem
    private System.Windows.Forms.ToolStripMenuItem caputureMode;
    private System.Windows.Forms.ToolStripMenuItem history;
    private System.Windows.Forms.ToolStripMenuItem setting;
    private System.Windows.Forms.ToolStripMenuItem info;
    private System.Windows.Forms.ToolStripMenuItem textMode;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

    // USB抜差監視
    private DeviceManagement Dev = new DeviceManagement();

    // フォント一覧
    public static List<string> FontList = new List<string>();

    /// <summary> 
    /// 使用中のリソースをすべてクリーンアップします。
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Only managed designer components are disposed here; the hotkeys and device monitoring
        // are released in End_Click instead.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// デザイナ サポートに必要なメソッドです。
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form0));
        this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
        this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.caputureMode = new System.Windows.Forms.ToolStripMenuItem();
        this.textMode = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        this.history = new System.Windows.Forms.ToolStripMenuItem();
        this.setting = new System.Windows.Forms.ToolStripMenuItem();
        this.info = new System.Windows.Forms.ToolStripMenuItem();
        this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
        this.end = new System.Windows.Forms.ToolStripMenuItem();
        this.contextMenuStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // notifyIcon1
        // 
        this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
        this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
        this.notifyIcon1.Text = "Cocodori";
        this.notifyIcon1.Visible = true;
        this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
        this.notifyIcon1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseUp);
        // 
        // contextMenuStrip1
        // 
        this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.caputureMode,
            this.textMode,
            this.toolStripSeparator1,
            this.history,
            this.setting,
            this.info,
            this.toolStripSeparator2,
            this.end});
        this.contextMenuStrip1.Name = "contextMenuStrip1";
        this.contextMenuStrip1.Size = new System.Drawing.Size(173, 170);
        this.contextMenuStrip1.Opened += new System.EventHandler(this.contextMenuStrip1_Opened);
        // 
        // caputureMode
        // 
        this.caputureMode.Image = global::cocodori.Properties.Resources.capture_mode;
        this.caputureMode.Name = "caputureMode";
        this.caputureMode.Size = new System.Drawing.Size(172, 22);
        this.caputureMode.Text = "キャプチャモード";
        this.caputureMode.Click += new System.EventHandler(this.BMP_Click);
        // 
        // textMode
        // 
        this.textMode.Image = global::cocodori.Properties.Resources.text_mode;
        this.textMode.Name = "textMode";
        this.textMode.Size = new System.Drawing.Size(172, 22);
        this.textMode.Text = "テキストモード";
        this.textMode.Click += new System.EventHandler(this.TXT_Click);
        // 
        // toolStripSeparator1
        // 
        this.toolStripSeparator1.Name = "toolStripSeparator1";
        this.toolStripSeparator1.Size = new System.Drawing.Size(169, 6);
        // 
        // history
        // 
        this.history.Name = "history";
        this.history.Size = new System.Drawing.Size(172, 22);
        this.history.Text = "履歴";
        this.history.Click += new System.EventHandler(this.Main_Click);
        // 
        // setting
        // 
        this.setting.Name = "setting";
        this.setting.Size = new System.Drawing.Size(172, 22);
        this.setting.Text = "設定";
        this.setting.Click += new System.EventHandler(this.Set_Click);
        // 
        // info
        // 
        this.info.Name = "info";
        this.info.Size = new System.Drawing.Size(172, 22);
        this.info.Text = "製品情報";
        this.info.Click += new System.EventHandler(this.UpDate_Click);
        // 
        // toolStripSeparator2
        // 
        this.toolStripSeparator2.Name = "toolStripSeparator2";
        this.toolStripSeparator2.Size = new System.Drawing.Size(169, 6);
        // 
        // end
        // 
        this.end.Name = "end";
        this.end.Size = new System.Drawing.Size(172, 22);
        this.end.Text = "終了";
        this.end.Click += new System.EventHandler(this.End_Click);
        // 
        // Form0
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.ClientSize = new System.Drawing.Size(284, 262);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "Form0";
        this.Text = "常駐";
        this.contextMenuStrip1.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// グローバルホットキーで使用する変数の定義
    /// </summary>
    public enum MOD_KEY : uint
    {
        /// <summary>
        /// Bit flags with the same values as the Win32 RegisterHotKey modifiers; HotKeySet only
        /// ever passes a single flag, never a combination.
        /// </summary>
        NONE = 0,
        ALT = 0x0001,
        CONTROL = 0x0002,
        SHIFT = 0x0004,
    }

    /// <summary>
    /// Private window messages; WM_TASK takes the next value after WM_USER, so it is 0x401, and
    /// Form0.WndProc treats it as a request to show the history screen.
    /// </summary>
    public enum USER_EVENT : uint
    {
        WM_USER = 0x400,
        WM_TASK
    };

    /// <summary>
    /// Owns one global hotkey for as long as it lives: the constructor registers it through a
    /// hidden HotKeyForm, and Dispose unregisters it by disposing that form.
    /// </summary>
    public class HotKey : IDisposable
    {
        //ホットキーが押されたときの処理
        public event EventHandler hotKeyPush;
        /// <summary>
        /// Hidden window that receives WM_HOTKEY for this hotkey; it is created in the constructor
        /// and disposed in Dispose.
        /// </summary>
        private HotKeyForm form;

        //ホットキーを登録するコンストラクタ
        public HotKey(MOD_KEY modKey, Keys key, int kind)
        {
            // The form calls raiseHotKeyPush on each press, so handlers attached to hotKeyPush
            // after construction still receive every press.
            form = new HotKeyForm(modKey, key, new ThreadStart(raiseHotKeyPush), kind);
        }

        /// <summary>
        /// Does nothing when no handler is attached, so a press that arrives before HotKeySet
        /// subscribes is dropped.
        /// </summary>
        private void raiseHotKeyPush()
        {
            //イベント呼び出し
            if (hotKeyPush != null)
                hotKeyPush(this, EventArgs.Empty);
        }

        //ホットキー削除
        public void Dispose()
        {
            // Disposing the form runs its Dispose override, which calls UnregisterHotKey with the
            // stored id.
            form.Dispose();
        }

        // HotKey
        /// <summary>
        /// PrintScreen Form　　Windowメッセージをフック
        /// </summary>
        private class HotKeyForm : System.Windows.Forms.Form
        {
            //RegisterHotKey API関数
            [DllImport("user32.dll")]
            private static extern int RegisterHotKey(IntPtr HWnd, int ID, MOD_KEY MOD_KEY, Keys KEY);

            //WM_HOTKEY
            const int WM_HOTKEY = 0x312;

            //UnregisterHotKey
            [DllImport("user32.dll")]
            private static extern int UnregisterHotKey(IntPtr HWnd, int ID);

            /// <summary>
            /// Hotkey id that was registered; it stays 0 when no registration succeeded.
            /// </summary>
            private int id = 0;
            /// <summary>
            /// Set to 1 once a capture hotkey (kind 0) registers; it is checked only to decide
            /// whether to show the failure message.
            /// </summary>
            private int id_flg = 0;
            /// <summary>
            /// Set to 1 once a text hotkey (kind 1) registers; like id_flg, it only drives the
            /// failure message.
            /// </summary>
            private int txt_id_flg = 0;

            //ID
            //押されたときの処理
            private ThreadStart proc;

            //コンストラクタ
            public HotKeyForm(MOD_KEY modKey, Keys key, ThreadStart proc, int kind)
            {
                // Stored before registration because WndProc calls proc as soon as a WM_HOTKEY for
                // this id arrives.
                this.proc = proc;
                //ユーザーによってまだ登録されていないホットキーの登録　ID=49151
                for (int i = 0; i <= 0xbfff; i++)
                {
                    // Reading this.Handle creates the hidden window, so the hotkey is bound to it.
                    // Ids are tried from 0 upward, and the first one RegisterHotKey accepts
                    // (nonzero return) is kept.
                    if (0 != RegisterHotKey(this.Handle, i, modKey, key))
                    {
                        // Both branches keep the id and stop the loop; kind only selects which
                        // flag is set, and so which failure message appears later.
                        if (kind == 0)
                        {
                            id = i;
                            id_flg = 1;
                            break;
                        }
                        else
                        {
                            id = i;
                            txt_id_flg = 1;
                            break;
                        }
                    }
                }

                // The loop ran through id 0xbfff without a success, so the capture key combination
                // could not be registered.
                if ((kind == 0) && (id_flg == 0))
                {
                    MessageBox.Show(cocodori.Properties.Resources.Stationing1);
                }

                // Same check for the text-mode hotkey, with its own message.
                if ((kind == 1) && (txt_id_flg == 0))
                {
                    MessageBox.Show(cocodori.Properties.Resources.Stationing2);
                }
            }

            protected override void WndProc(ref Message m)
            {
                // The base handler runs first, so normal window processing is unaffected; the
                // hotkey check only adds behaviour.
                base.WndProc(ref m);

                //押されたのがWM_HOTKEYならproc()を行う
                if (m.Msg == WM_HOTKEY && m.WParam.ToInt32() == id) proc();
            }

            /// <summary>
            /// Unregisters with the stored id even when registration failed and id is still 0.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                //アプリケーション終了時に登録解除
                UnregisterHotKey(this.Handle, id);
                base.Dispose(disposing);
            }
        }
    }

    // ホットキー
    public static HotKey bmpHotKey;
    /// <summary>
    /// Static so the static HotKeySet can assign it and End_Click can dispose it; capture uses
    /// bmpHotKey, text mode uses txtHotKey.
    /// </summary>
    public static HotKey txtHotKey;

    /// <summary>
    /// デフォルトのコンストラクタ
    /// 
    /// グローバル変数を初期化して、常駐formを表示する。
    /// </summary>
    public Form0(
    )
    {
        // Builds the tray icon and menu first, so the icon is visible while the slower steps below
        // run.
        InitializeComponent();

        // Returns the startup argument only when it is one of the known values (Inst, Task or
        // Uins); otherwise it returns null or "". See GetCommandLine for the exact cases.
        String clArg = GetCommandLine(Program.argcNum);//第二引数※「--afterupdate」

        // True only for the first start after install or update; it selects the extra cleanup
        // below and, at the end, which window is shown.
        bool startUpFlg = false;
        // Upgrade copies user settings from the previous version's config and must precede Reload
        // below. It runs only when the first argument is Inst.
        if (clArg == Program.ARGSARRAY[(int)Program.STARTUP.INST])
        {
            startUpFlg = true;
            cocodori.Properties.Settings.Default.Upgrade();
        }

        // Runs on every start, so the settings below, including the hotkey choices read by
        // HotKeySet, reflect the stored values.
        cocodori.Properties.Settings.Default.Reload();

        // アップデート後の初回起動の場合、ダイアログを表示する
        if (startUpFlg)
        {
            // その際、最初の起動時に保存先を再設定するするかどうか
            Form6.FirstSharingPath();

            // ■自分自身のパスを取得(※デバッグで実行している場合はvshost.exeのパスを取得するので、後続で削除する。)
            System.Configuration.Configuration myConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);

            // The per-user config file sits in a version-named folder, so its directory is this
            // version's folder, and the parent of that folder holds every version folder.
            string myDir = Path.GetDirectoryName(myConfig.FilePath);  // ..Appdata\Local\"会社名"\"プロダクト名"\"バージョン"

            // 自分自身がいるフォルダの存在確認
            if (System.IO.Directory.Exists(myDir))
            {
                // Verフォルダをさらに格納しているフォルダ
                string verFolder = System.IO.Path.GetDirectoryName(myDir);

                // 格納しているフォルダの存在確認
                if (System.IO.Directory.Exists(verFolder))
                {
                    // 下の階層フォルダで現在のバージョンフォルダ以外を削除する。
                    string[] dirList = System.IO.Directory.GetDirectories(verFolder, "*", System.IO.SearchOption.AllDirectories);
                    // AllDirectories lists nested folders as well. An entry whose parent was
                    // already deleted earlier in the loop no longer exists and is skipped by the
                    // check below.
                    foreach (var strDir in dirList)
                    {
                        // 現在のバージョンフォルダと、既に存在しないフォルダは除外する
                        if ((strDir == myDir) || (!System.IO.Directory.Exists(strDir)))
                        {
                            continue;
                        }

                        //ファイルを全て削除し、フォルダを削除する
                        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(strDir);
                        // Recursive delete removes every file and subfolder of an earlier
                        // version's folder in one call.
                        di.Delete(true);
                    }
                }
            }
        }

        // ■フォームの全てを非表示で開いておく(※スレッド処理では、下限が閾値を下回ると、フォームが存在しないと判定され除去されるため。)
        // ※原因究明は、フォームレベルでの解決法を見つけるか、mainclassに修正を入れないと解決しない
        Form1.FormArray[5] = new Form6();

        // ■グローバルホットキー
        HotKeySet();

        // ■USB抜差監視
        Dev.OpenDevice(this.Handle);

        // ■PC電源投入時の起動アプリ登録
        // ※アップデート中に再起動された場合、実行ファイルが見つからないため、更新フォームで状況確認からのキャンセルの場合は再起動しない
        Form6.autoStartUp(Properties.Settings.Default.AutoStartCheck);

        // ■Winodws起動時にバージョン自動確認
        Form6.CheckUpdateSequence(Form6.VERSION_METHOD.STARTUP);

        // ファイル管理Formの表示前にフォント情報を更新しておく(※表示速度優先)
        foreach (System.Drawing.FontFamily ff in System.Drawing.FontFamily.Families)
        {
            // Only families that support the Regular style are listed. The list is static and
            // appended on each construction, so other forms can read it without enumerating fonts
            // again.
            if (ff.IsStyleAvailable(System.Drawing.FontStyle.Regular) == true
                && ff.Name != "SimSun-PUA" // シンソン系フォントを除外する
            )
            {
                // Collected here so the file management form can show fonts immediately instead of
                // enumerating system fonts when it opens.
                FontList.Add(ff.Name);
            }
        }

        // ※アップデート後は更新状況確認のために、アプリケーションを立ち上げて終了する前にする。
        if (startUpFlg && Form1.FormArray[5] != null)
        {
            // ■本Windowsでの更新処理確認
            Form1.FormArray[5].Show();
        }
        // ■バージョンダウンか製品を最新にする場合
        else if (clArg == Program.ARGSARRAY[(int)Program.STARTUP.TASK])
        {
            // Task starts with no visible window, though hotkeys, device monitoring and
            // auto-start were already set up above.
            return;
        }
        else
        {
            // ■常駐表示
            HistoryChangeForm();
        }
    }

    /// <summary>
    /// Uses the argument count to pick one argument. When the array is longer than argNo it returns
    /// null; when it is exactly argNo long, it checks the last element against the three known
    /// startup values; when it is shorter, it returns "". For argNo 2: {exe, Inst} returns Inst,
    /// {exe} returns "", and {exe, a, b} returns null.
    /// </summary>
    public static String GetCommandLine(uint argNo)
    {
        try
        {
            string[] commandParam = Environment.GetCommandLineArgs();

            // Any argument beyond the expected count makes the whole command line count as
            // unknown.
            if (commandParam.Length > argNo)
            {
                return null;
            }

            // argNo becomes a zero-based index; after the check above, the next condition holds
            // only when Length equals the original argNo.
            argNo--;

            if (commandParam.Length > argNo)
            {
                // An argument matching none of the three known values gives null, the same result
                // as too many arguments.
                if (commandParam[argNo] == Program.ARGSARRAY[(int)Program.STARTUP.INST]) return commandParam[argNo];
                if (commandParam[argNo] == Program.ARGSARRAY[(int)Program.STARTUP.TASK]) return commandParam[argNo];
                if (commandParam[argNo] == Program.ARGSARRAY[(int)Program.STARTUP.UINS]) return commandParam[argNo];
                return null;
            }

            // Fewer arguments than expected means a normal start, so the constructor falls through
            // to showing the history screen.
            return "";
        }
        catch (Exception ex)
        {
            // Errors here become null, which the constructor treats like an unknown argument.
            ErrCodeMessage("F0-9", ex);
            return null;
        }
    }

    /// <summary>
    /// This form's handle is both the target of WM_TASK and the window passed to Dev.OpenDevice, so
    /// both kinds of message arrive here.
    /// </summary>
    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        // WM_TASK brings open forms forward and then either activates the first open form or
        // creates the history form.
        if (m.Msg == (int)USER_EVENT.WM_TASK)
        {
            ActiveWindow((int)VIEWMODE.HISTORY);
            HistoryChangeForm();
        }
        else if (m.Msg == DeviceManagement.WM_DEVICECHANGE)
        {
            // USB接続/解除のイベント
            Dev.OnDeviceChange(m);
        }
 
        // The base handler runs for every message, including the two handled above.
        base.WndProc(ref m);
    }

    /// <summary>
    /// Passed as int to ActiveWindow: HISTORY brings forward every open form except settings, while
    /// the other values bring forward only selected slots.
    /// </summary>
    private enum VIEWMODE : int
    {
        NONE = 0,
        HISTORY,
        BMPCAPTURE,
        TXTPREVIEW
    };

    /// <summary>
    /// Every mouse-up, whatever the button, first brings the open forms forward.
    /// </summary>
    private void notifyIcon1_MouseUp(object sender, MouseEventArgs e) 
    {
        // For a right click this brings open forms forward before the menu is shown.
        ActiveWindow((int)VIEWMODE.HISTORY);

        // The menu is attached only while it is being shown and is detached again after a
        // successful reflective call.
        if (e.Button == MouseButtons.Right) 
        {
            // ContextMenuStripを設定する。
            notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;

            //ContextMenuStripを表示する。
            MethodInfo menu = typeof(NotifyIcon).GetMethod("ShowContextMenu", BindingFlags.NonPublic | BindingFlags.Instance);
            // GetMethod returns null where NotifyIcon lacks this non-public method (Mono), which
            // opens the attached menu itself on a right click.
            if (menu != null)
            {
                // Calls NotifyIcon's non-public menu display method, so the menu opens at the
                // mouse-up instead of waiting for NotifyIcon's own handling.
                menu.Invoke(notifyIcon1, null);

                // Detached after showing, so the menu is only opened through this handler.
                notifyIcon1.ContextMenuStrip = null;
            }
        } 
        else if (e.Button == MouseButtons.Left || mHistoryFlg)
        {
            // Cleared before opening, so a single double-click opens history at most once through
            // the flag.
            mHistoryFlg = false;
            // Either brings the first open form forward or opens a new history form.
            HistoryChangeForm();
        }
    }

    // 左ダブルクリックを検出すべく導入
    private bool mHistoryFlg = false;
    /// <summary>
    /// A left double-click only raises mHistoryFlg; the history screen is opened by the following
    /// mouse-up in notifyIcon1_MouseUp.
    /// </summary>
    private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        try
        {
            // 左ダブルクリックだったら履歴の起動
            if (e.Button == MouseButtons.Left)
            {
                // Also lets a later non-right mouse-up, such as a middle click, open history once.
                mHistoryFlg = true;
            }
        }
        catch (Exception ex)
        {
            // Each handler passes its own code, so a message box shows which entry point failed.
            ErrCodeMessage("F0-1", ex);
        }
    }

    // コンテキストメニュー スクリーンショット
    private void BMP_Click(object sender, EventArgs e)
    {
        try
        {
            // Same path as the capture hotkey, but without the ActiveWindow call that
            // hotKey_HotKeyPush makes first.
            BmpCaptureChangeForm();
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-2", ex);
        }
    }

    private void TXT_Click(object sender, EventArgs e)
    {
        try
        {
            // Same path as the text hotkey, again without its ActiveWindow call.
            TxtPreviewChangeForm();
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-3", ex);
        }
    }

    /// <summary>
    /// Brings forward the first occupied slot in index order other than 5. For example, with the
    /// capture form in slot 1 open, a history request activates that form and no history form is
    /// created.
    /// </summary>
    private void HistoryChangeForm(
    )
    {
        // ●密結合ですので、要注意。「0」が「履歴フォーム」の配列位置です。
        for (int i = 0; i < 10; i++)
        {
            // The first open form except index 5 is brought forward instead. A new history form is
            // created only when every other slot is empty.
            if ((Form1.FormArray[i] != null) && (i != 5 /*setting.WmClose=falseのため除外*/))
            {
                Form6.ReqActiveWindows(Form1.FormArray[i]);
                return;
            }
        }

        // Only reached when every slot except 5 is empty, so an existing history form is never
        // replaced here.
        Form1.FormArray[0] = new Form1();
        Form1.FormArray[0].Show();

        // The new form is explicitly brought to the front, because it was opened from a hidden
        // tray form.
        Form6.ReqActiveWindows(Form1.FormArray[0]);
    }
    // ファイルメニュー 履歴画面
    private void Main_Click(object sender, EventArgs e)
    {
        try
        {
            HistoryChangeForm();
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-4", ex);
        }
    }
    // ファイルメニュー 設定
    private void Set_Click(object sender, EventArgs e)
    {
        try
        {
            // 設定画面を開いている場合
            if (Form6.GetSettingStatus())
            {
                Form6.ReqActiveWindows(Form1.FormArray[5]);
            }
            else
            {
                // TabInfo is set before construction, so the new settings form can use tab 0 when
                // it opens.
                Form6.TabInfo = 0;
                // Replaces whatever was in slot 5; GetSettingStatus returned false, so it is
                // treated as not open.
                Form1.FormArray[5] = new Form6();
                Form1.FormArray[5].Show();
                Form6.ReqActiveWindows(Form1.FormArray[5]);
            }
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-5", ex);
        }
    }
    // ファイルメニュー 製品情報
    private void UpDate_Click(object sender, EventArgs e)
    {
        try {
            // Set before the open check, so tab 3 is requested whether the settings form is reused
            // or created.
            Form6.TabInfo = 3;
            // 設定画面を開いている場合
            if (Form6.GetSettingStatus())
            {
                Form6.ReqActiveWindows(Form1.FormArray[5]);
            }
            else
            {
                // Unlike Set_Click, the new form is shown without an explicit ReqActiveWindows
                // call.
                Form1.FormArray[5] = new Form6();
                Form1.FormArray[5].Show();
            }
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-6", ex);
        }

    }
    // ファイルメニュー 終了
    private void End_Click(object sender, EventArgs e)
    {
        // 保存先を再設定するするかどうか
        Form6.ChkFileDispKind();

        //トレイアイコンを消す。
        notifyIcon1.Visible = false;

        //グローバルホットキー開放
        bmpHotKey.Dispose();
        // Disposing each HotKey unregisters its global key before the process exits.
        txtHotKey.Dispose();

        //USB抜差監視停止
        Dev.CloseDevice();

        //終了する。
        Application.Exit();
    }

    /// <summary>
    /// PrintScreen 押下時の処理
    /// </summary>
    /// <param name="e"></param>
    public static void hotKey_HotKeyPush(object sender, EventArgs e)
    {
        // Runs before the busy check in BmpCaptureChangeForm, so forms that are already open come
        // forward even when no capture starts.
        ActiveWindow((int)VIEWMODE.BMPCAPTURE);

        try
        {
            // Exceptions are shown with code F0-7, so a failing capture does not escape into the
            // hotkey window's message loop.
            BmpCaptureChangeForm();
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-7", ex);
        }
    }

    /// <summary>
    /// Starts a screen capture only when no slot other than 0 and 5 is in use. The history and
    /// settings slots are closed and cleared before the capture form fills slot 1.
    /// </summary>
    public static void BmpCaptureChangeForm()
    {
        // ■他実行中なら何もしない。
        // ●密結合ですので、要注意。「1」がスクリーンショットです。(※配列指定)
        for (int i = 0; i < 10; i++)
        {
            // Any other open form, such as a capture or preview already running, blocks a new
            // capture.
            if ((Form1.FormArray[i] != null) && (i != 5 /*setting.WmClose=falseのため除外*/) && (i != 0))
            {
                // When the blocker is the message form in slot 9, it is brought forward so the
                // user sees why nothing started; other blockers are left as they are.
                if (i == 9)
                {
                    Form6.ReqActiveWindows(Form1.FormArray[i]);
                }

                return;
            }
        }

        // ■常駐中の履歴フォームを消す
        if (Form1.FormArray[0] != null)
        {
            Form1.FormArray[0].Close();
            // The slot is cleared after Close, so later scans see it as free.
            Form1.FormArray[0] = null;
        }

        // ■非表示の設定フォームも消す
        if (Form1.FormArray[5] != null)
        {
            Form1.FormArray[5].Close();
            // Slot 5 also holds the hidden settings form created at startup, so it is closed here
            // too.
            Form1.FormArray[5] = null;
        }

        // ■プリントスクリーン押下を反映させて、画像を格納させる
        Thread.Sleep(180);

        //プリントスクリーンショットのForm2を表示
        Form1.FormArray[1] = new Form2();
        // Slot 1 now blocks further captures and text previews until it is cleared.
        Form1.FormArray[1].Show();
    }

    /// <summary>
    /// ※restoreじゃなく、show、formborder、topmostなどを状況に合わせて出し分けたい。
    /// </summary>
    public static void ActiveWindow(int viewmode)
    {
        // ■setting.WmClose=falseのため除外
        if (Form1.FormArray[5] != null)
        {
            // The settings form is brought forward only for history requests; for capture and text
            // modes it is left where it is.
            if (viewmode == (int)VIEWMODE.HISTORY)
            {
                Form6.ReqActiveWindows(Form1.FormArray[5]);
            }
        }

        // Checks all ten slots, so every matching open form comes forward and not only the first.
        for (int i = 0; i < 10; i++)
        {
            // ■履歴押下の場合、設定以外を前面表示
            if (viewmode == (int)VIEWMODE.HISTORY)
            {
                // History mode brings forward every open form except slot 5, which was handled
                // above.
                if ((Form1.FormArray[i] != null) && (i != 5 /*setting.WmClose=falseのため除外*/))
                {
                    Form6.ReqActiveWindows(Form1.FormArray[i]);
                }
            }
            else
            {
                // ■BMP/TXTの場合、対象のフォームのみ前面表示
                if (Form1.FormArray[i] != null)
                {
                    // For every non-history mode, only slots 0, 3, 4, 6 and 9 come forward. For
                    // example, with slots 0 and 1 open, a capture hotkey activates only slot 0.
                    switch (i)
                    {
                        case 0:
                        case 3:
                        case 4:
                        case 6:
                        case 9:
                            break;
                        default:
                            continue;
                    }

                    Form6.ReqActiveWindows(Form1.FormArray[i]);
                }
            }
        }
    }

    /// <summary>
    /// Saves the clipboard text to the configured files and then opens the text preview in slot 6.
    /// Like BmpCaptureChangeForm, it does nothing while another form other than slots 0 and 5 is
    /// open.
    /// </summary>
    public static void TxtPreviewChangeForm()
    {
        // ●密結合ですので、要注意。「1」がスクリーンショットです。
        for (int i = 0; i < 10; i++)
        {
            if ((Form1.FormArray[i] != null) && (i != 5 /*setting.WmClose=falseのため除外*/) && (i != 0))
            {
                if (i == 9)
                {
                    Form6.ReqActiveWindows(Form1.FormArray[i]);
                }
                // Returns without reading the clipboard, so a blocked request has no side effects.
                return;
            }
        }
        // Clipboard.GetText returns an empty string when there is no text, and that case is
        // handled just below.
        string clip_text = Clipboard.GetText();

        // An empty clipboard shows the Type 1 message modally, but only if no message form is
        // already in slot 9.
        if (clip_text == "" || clip_text.Length == 0)
        {
            //メッセージ
            if (Form1.FormArray[9] == null)
            {
                // ファイルフォーマット
                Form9.Type = 1;

                // ディレクトリ
                 Form9.Directry = null;

                Form1.FormArray[9] = new Form9();
                Form1.FormArray[9].ShowDialog();
            }
            // Returns whether or not a message was shown, so no files are written and no preview
            // opens.
            return;
        }

        //空文字のみの文字列は不許可とする
        if (clip_text.Length != 0)
        {
            // 改行コードのみの文字列かどうか
            bool bOnlyNewLine = true;
            // Any character other than CR or LF clears the flag. For example, "\r\n\r\n" keeps it
            // true and is rejected, while "\r\na" is accepted.
            for (int i = 0; i < clip_text.Length; i++)
            {
                // When the character is not CR, the third part is false before it reaches index i
                // + 1, so only the first two checks decide.
                if (clip_text[i].ToString() != "\r" && clip_text[i].ToString() != "\n" && !(clip_text[i].ToString() == "\r" && clip_text[i + 1].ToString() == "\n"))
                {
                    bOnlyNewLine = false;
                    break;
                }
            }

            // Text made only of line breaks is rejected with the same message as empty text.
            if (bOnlyNewLine)
            {
                //メッセージ
                if (Form1.FormArray[9] == null)
                {
                    // ファイルフォーマット
                    Form9.Type = 1;

                    // ディレクトリ
                    Form9.Directry = null;

                    Form1.FormArray[9] = new Form9();
                    Form1.FormArray[9].ShowDialog();
                }

                return;
            }
        }

        // GetSaveFolderPath fills these; an empty string means that output is not wanted, and the
        // matching write below is skipped.
        string stFile_Txt = "";
        string stFile_Json = "";
        string stFile_Img = "";
        // Filled by GetSaveFolderPath and not read again in this method.
        bool bNameCount = false;

        //「保存と格納」-「画像作成」
        bool bSaveFolder = Form6.GetSaveFolderPath(Form6.PATHTYPE.DIR_TXT, ref stFile_Txt, ref stFile_Json, ref bNameCount, ref stFile_Img);
        // Set when the text file step shows an error dialog or throws; it then suppresses the
        // error dialogs of the json and image steps, which are still attempted.
        bool bErrFlg = false;

        // ■保存先のフォルダパスを格納している
        if (bSaveFolder)
        {
            // ■テキストファイルを作成
            if (stFile_Txt != "")
            {
                // The text file's folder is remembered before any write attempt, so it is stored
                // even if the write then fails.
                Form1.SelectFolderNameSave(Path.GetDirectoryName(stFile_Txt));

                // Errors in this step are reported with code F0-10 and set bErrFlg; the json and
                // image steps still run afterwards.
                try
                {
                    // 書き込み実験
                    if (Form1.Check_File(stFile_Txt, 0) == true)
                    {
                        // StreamWriter         After
                        StreamWriter file1 = null;
                        {
                            //「常駐->テキストプレビュー」
                            file1 = System.IO.File.CreateText(stFile_Txt); //ファイルに書き出す
                            // The raw clipboard text is written unchanged; the json step below
                            // writes the same text.
                            file1.Write(clip_text);
                        }
                        // Closing the writer flushes the text to disk.
                        if (file1 != null) file1.Close();
                    }
                    else if (Form1.mErrMsg == true)
                    {
                        // ファイルフォーマット
                        Form9.Type = 2;

                        // The Type 2 message gets the folder that could not be written.
                        Form9.Directry = Path.GetDirectoryName(stFile_Txt);

                        Form1.FormArray[9] = new Form9();
                        Form1.FormArray[9].ShowDialog();
                        // Marks that an error was already shown, so the json and image steps stay
                        // silent.
                        bErrFlg = true;
                    }
                }
                catch (Exception ex)
                {
                    // The text file error is reported here, and bErrFlg keeps the later steps from
                    // adding a dialog.
                    ErrCodeMessage("F0-10", ex);
                    // Set after an exception as well, so a second dialog is avoided after F0-10.
                    bErrFlg = true;
                }
            }


            // ■json
            if (stFile_Json != "")
            {
                // The json step runs independently of whether the text file succeeded.
                try
                {
                    // Same write check as the text file, applied to the json path.
                    if (Form1.Check_File(stFile_Json, 0) == true)
                    {
                        // StreamWriter         After
                        StreamWriter file1 = null;
                        {
                            //「常駐->テキストプレビュー」
                            file1 = System.IO.File.CreateText(stFile_Json); //ファイルに書き出す
                            // The same clipboard text is written again, to the json path.
                            file1.Write(clip_text);

                        }
                        // Closing the writer flushes the json file.
                        if (file1 != null) file1.Close();
                    }
                    else if (bErrFlg == false && Form1.mErrMsg == true)
                    {
                        // ファイルフォーマット
                        Form9.Type = 2;

                        // Folder of the json file that could not be written.
                        Form9.Directry = Path.GetDirectoryName(stFile_Json);

                        Form1.FormArray[9] = new Form9();
                        // The message form is shown modally, so the method continues only after it
                        // is closed.
                        Form1.FormArray[9].ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    // Json errors do not set bErrFlg; the image step still reports its own dialog
                    // if it needs one.
                    ErrCodeMessage("F0-11", ex);
                }
            }

            // ■画像
            if (stFile_Img != "")
            {
                // The image step is skipped entirely when no image path was configured.
                try
                {
                    // 書き込みチェック
                    if (Form1.Check_File(stFile_Img, 0) == true)
                    {
                        // Form7.SaveTextToBMP is given only the path; this method passes it no
                        // text.
                        Form7.SaveTextToBMP(stFile_Img);
                    }
                    else if (bErrFlg == false && Form1.mErrMsg == true)
                    {
                        // ファイルフォーマット
                        Form9.Type = 2;

                        // Folder of the image file that could not be written.
                        Form9.Directry = Path.GetDirectoryName(stFile_Img);

                        Form1.FormArray[9] = new Form9();
                        // Shown modally, so the preview below opens only after it is closed.
                        Form1.FormArray[9].ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    // Image errors are reported with their own code, F0-12.
                    ErrCodeMessage("F0-12", ex);
                }
            }
        }

        // ■常駐中の履歴フォームを消す
        if (Form1.FormArray[0] != null)
        {
            // Reached whether or not the files were saved, so the preview opens even after a write
            // error.
            Form1.FormArray[0].Close();
            Form1.FormArray[0] = null;
        }

        // ■非表示の設定フォームも消す
        if (Form1.FormArray[5] != null)
        {
            // The hidden settings form is cleared too, matching the capture path.
            Form1.FormArray[5].Close();
            Form1.FormArray[5] = null;
        }

        //テキストプレビューのForm7を表示
        Form1.FormArray[6] = new Form7();
        // Slot 6 now blocks captures and text previews until the preview clears it.
        Form1.FormArray[6].Show();
    }

    /// <summary>
    /// PrintScreen 押下時の処理
    /// </summary>
    /// <param name="e"></param>
    public static void txtHotKey_HotKeyPush(object sender, EventArgs e)
    {
        // The TXTPREVIEW mode brings forward the same slots as capture mode, before the busy check
        // runs.
        ActiveWindow((int)VIEWMODE.TXTPREVIEW);

        try
        {
            // Exceptions are shown with code F0-8.
            TxtPreviewChangeForm();
        }
        catch (Exception ex)
        {
            ErrCodeMessage("F0-8", ex);
        }
    }
    /// <summary>
    /// Reads BmpHotKey and TxtHotKey (0 to 6) and registers the matching key. The mapping is 0
    /// PrintScreen, 1 Ctrl+PrintScreen, 2 Alt+PrintScreen, 3 Shift+PrintScreen, 4 Pause, 5
    /// Alt+Pause and 6 Shift+Pause, and both settings use the same table.
    /// </summary>
    public static void HotKeySet()
    {
        // Reloads so the values just saved in the settings are used.
        cocodori.Properties.Settings.Default.Reload();


        // Setting values outside 0 to 6 match no case, and no new capture hotkey is created.
        int capturehotkey = cocodori.Properties.Settings.Default.BmpHotKey;
        int txthotkey = cocodori.Properties.Settings.Default.TxtHotKey;

        switch (capturehotkey)
        {
            case 0: // NONE           Snapshot
                bmpHotKey = new HotKey(MOD_KEY.NONE, Keys.Snapshot, 0);
                break;

            case 1: //ctrl
                bmpHotKey = new HotKey(MOD_KEY.CONTROL, Keys.Snapshot, 0);
                break;

            case 2: //alt
                bmpHotKey = new HotKey(MOD_KEY.ALT, Keys.Snapshot, 0);
                break;

            case 3: //shift
                bmpHotKey = new HotKey(MOD_KEY.SHIFT, Keys.Snapshot, 0);
                break;

            case 4: // Pauseキー
                bmpHotKey = new HotKey(MOD_KEY.NONE, Keys.Pause, 0);
                break;

            case 5: // alt + Pauseキー
                bmpHotKey = new HotKey(MOD_KEY.ALT, Keys.Pause, 0);
                break;

            case 6: // shift + Pauseキー
                bmpHotKey = new HotKey(MOD_KEY.SHIFT, Keys.Pause, 0);
                break;
        }

        // The handler is attached only after registration; presses before this line are dropped by
        // raiseHotKeyPush.
        bmpHotKey.hotKeyPush += new EventHandler(hotKey_HotKeyPush);

        // The text hotkey is registered with kind 1, so a failure shows the text-mode message.
        switch (txthotkey)
        {
            case 0:
                txtHotKey = new HotKey(MOD_KEY.NONE, Keys.Snapshot, 1);
                break;

            case 1:
                txtHotKey = new HotKey(MOD_KEY.CONTROL, Keys.Snapshot, 1);
                break;

            case 2:
                txtHotKey = new HotKey(MOD_KEY.ALT, Keys.Snapshot, 1);
                break;

            case 3:
                txtHotKey = new HotKey(MOD_KEY.SHIFT, Keys.Snapshot, 1);
                break;

            case 4: // Pauseキー
                txtHotKey = new HotKey(MOD_KEY.NONE, Keys.Pause, 1);
                break;

            case 5: // alt + Pauseキー
                txtHotKey = new HotKey(MOD_KEY.ALT, Keys.Pause, 1);
                break;

            case 6: // shift + Pauseキー
                txtHotKey = new HotKey(MOD_KEY.SHIFT, Keys.Pause, 1);
                break;
        }

        // Attached to the static handler, so presses reach TxtPreviewChangeForm without needing a
        // Form0 instance.
        txtHotKey.hotKeyPush += new EventHandler(txtHotKey_HotKeyPush);
    }

    /// <summary>
    /// Reads the clipboard each time the tray menu opens; the length is computed only for non-empty
    /// text.
    /// </summary>
    private void contextMenuStrip1_Opened(object sender, EventArgs e)
    {
        ////クリップボードより文字列データの取り出し
        string clip_text = Clipboard.GetText();

        if (clip_text != "")
        {
            int clip_kazu = clip_text.Length;
        }
    }

    /// <summary>
    /// （メッセージボックス）エラー情報の提示
    /// </summary>
    public static DialogResult ErrCodeMessage(string errCode, Exception ex)
    {
        DialogResult result = DialogResult.OK;

        // The message box appears only while Form1.InitForm1 is false; otherwise nothing is shown,
        // and OK is returned.
        if (!Form1.InitForm1)
        {
            // The code is joined with the exception's full ToString output, so the box shows type,
            // message and stack trace.
            result = MessageBox.Show(errCode + ex, "エラー");
        }
        else
        {
            //未初期化(Form0画面)では、常駐のエラーメッセージは何もしない。
        }

        return result;
    }

}

}
