/*
 * Removes a program's per-user traces: first its Startup-folder shortcut, then, once the user
 * confirms, its image folder and whatever a companion executable does when started with the
 * "Uninst" argument. Main runs the steps in order: autoStartUp(false), then GetInstallDataPath,
 * which tries the Pictures folder and falls back to the Desktop through GetInstallDataErrPath. A
 * found folder leads to DeleteFunction (confirm, delete the folder, run the companion). No folder
 * leads to DeleteFunction2 (confirm, run the companion). Each step catches its own exceptions and
 * shows them through ErrCodeMessage, and Main exits with code 0 on every path.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;

namespace Uninst
{
    /// <summary>
    /// Only static members; ImageFolder and LinkFile are shared by the path lookups, the shortcut
    /// removal and the companion executable path.
    /// </summary>
    class Program
    {
        #region 定数
        //****************************************
        /// <summary>
        /// イメージ格納フォルダ名<br>
        /// </summary>
        static string ImageFolder  = "\\Cocodori";
        /// <summary>
        /// リンクファイル名<br>
        /// </summary>
        static string LinkFile = "cocodori";
        #endregion
        
        /// <summary>
        /// メイン処理<br>
        /// </summary>
        /// <param name="args">コマンドライン引数</param>
        static void Main(string[] args)
        {
            try
            {
                // Starts at 0 and is only ever set to 0, so the exit code never reflects whether
                // deletion succeeded.
                int retCode = 0;
                string instPath = "";

                // 自動起動を解除する
                autoStartUp(false);
                // Returns the folder with a trailing backslash, or "" when neither the Pictures
                // nor the Desktop image folder exists, which sends Main to the else branch.
                instPath = GetInstallDataPath();
                // *** ユーザフォルダ削除 ***
                if (instPath.Length > 0)
                {
                    // ユーザフォルダを削除する
                    if (true == Directory.Exists(instPath))
                    {
                        // If the folder is gone by this check, neither branch runs, so nothing is
                        // asked or deleted.
                        if (true == DeleteFunction(instPath))
                        {
                            // 削除成功
                            retCode = 0;
                        }
                    }
                }
                else
                {
                    // 設定ファイル削除
                    DeleteFunction2();
                    retCode = 0;
                }
                // The result of DeleteFunction or DeleteFunction2 is not passed on to the exit
                // code.
                Environment.Exit(retCode);
            }
            catch (Exception ex)
            {
                // Errors reaching this point show a blocking dialog; the exit code is still 0.
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 自動起動設定を行います<br>
        /// </summary>
        /// <param name="start">起動処理にいくか</param>
        public static void autoStartUp(bool start)
        {
            try
            {
                // Startupフォルダにあるこのプログラムのショートカットのパスを取得する
                bool bAutoStartUp = false;
                // Per-user Startup folder, so only the current user's "cocodori.lnk" is looked
                // for.
                string myPath = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
                string sLinkPath = Path.Combine(myPath, LinkFile + ".lnk");

                // 目的の場所にショートカットが存在するか確認
                if (true == File.Exists(sLinkPath))
                {
                    bAutoStartUp = true;
                }

                // 自動起動を解除の場合
                if (false == start)
                {
                    // With start true the method only probes for the shortcut and changes nothing;
                    // only false deletes it.
                    if (true == bAutoStartUp)
                    {
                        // 自動起動のショートカットを削除する
                        File.Delete(sLinkPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed delete is shown but swallowed, so Main still goes on to the data
                // folder.
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
            }
        }
        /// <summary>
        /// 設定ファイルパス取得処理<br>
        /// </summary>
        public static string GetInstallDataPath()
        {
            // Set only once the Pictures image folder is confirmed; the catch block uses it to
            // decide whether the Desktop fallback is still worth trying.
            bool bGetPicttures = false;
            string strPicPath = "";
            try
            {
                // For example a Pictures path P gives P + "\Cocodori", returned as P +
                // "\Cocodori\" when that folder exists.
                strPicPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (true == Directory.Exists(strPicPath))
                {
                    strPicPath = strPicPath + ImageFolder;
                    if (true == Directory.Exists(strPicPath))
                    {
                        bGetPicttures = true;
                    }
                }
                // Covers both a missing Pictures folder and a missing Cocodori subfolder inside
                // it.
                if (false == bGetPicttures)
                {
                    strPicPath = GetInstallDataErrPath();
                }
                // An empty result from GetInstallDataErrPath means neither location exists, and
                // Main reads "" as no data folder.
                if (strPicPath != "")
                {
                    return strPicPath + "\\";
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Before the Pictures folder is confirmed, an exception falls back to the Desktop
                // lookup without a dialog here; afterwards it is shown and the Pictures path is
                // returned. Either way the path returned from this block has no trailing
                // backslash.
                if (false == bGetPicttures)
                {
                    strPicPath = GetInstallDataErrPath();
                }
                else
                {
                    ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                }
                return strPicPath;
            }
        }

        /// <summary>
        /// ユーザ情報削除処理<br>
        /// </summary>
        /// <param name="UninstPath">パス取得</param>
        /// <returns>true:処理継続　false:処理中止</returns>
		private static bool DeleteFunction(string UninstPath)
        {
            try
            {
                bool    ret = false;
                // Cancel or closing the dialog returns false with nothing deleted.
                DialogResult dr = QuestionBox();
                //「OK」が選択されたとき
                if (DialogResult.OK == dr)
                {
                    // ユーザフォルダを削除する
					if (DeleteDirectory(new DirectoryInfo(UninstPath)))
                    {
                       // 設定ファイル削除
                        if (DeleteConfig2() == true)
                        {
                            // 削除成功
                            ret = true;
                        }
                    }
                }
                // True only when both the folder deletion and the companion run succeed; a failed
                // folder deletion skips the companion entirely.
                return ret;
            }
            catch (Exception ex)
            {
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
        }
        /// <summary>
        /// ファイル削除処理<br>
        /// </summary>
        /// <param name="hDirectoryInfo">DirectoryInfo</param>
        /// <returns>true:処理継続　false:処理中止</returns>
        private static bool DeleteDirectory(DirectoryInfo hDirectoryInfo)
        {
            // Recursive: each call clears read-only flags on its own files, deletes its subfolders
            // depth first, then deletes itself.
            try
            {
                // フォルダ以下のすべてのファイルの読み取り専用属性を解除
                foreach (FileInfo hFileInfo in hDirectoryInfo.GetFiles())
                {
                    // Delete(true) fails on read-only files, so the flag is cleared first; setting
                    // Normal also drops other flags such as Hidden.
                    if ((hFileInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        hFileInfo.Attributes = FileAttributes.Normal;
                    }
                }
            
                // サブフォルダを再帰的に削除
                foreach (DirectoryInfo hSubDirectoryInfo in hDirectoryInfo.GetDirectories())
                {
                    // The recursive result is ignored; a failing subfolder shows its own dialog,
                    // and this level still attempts its own Delete(true) below.
                    DeleteDirectory(hSubDirectoryInfo);
                }

                // フォルダ自体の属性を削除
                if ((hDirectoryInfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    // Setting Directory alone clears ReadOnly along with any other flags on the
                    // folder.
                    hDirectoryInfo.Attributes = FileAttributes.Directory;
                }
                // フォルダを削除
                hDirectoryInfo.Delete(true);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception at this level, including from GetFiles on an inaccessible folder,
                // shows a dialog and reports false.
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
        }
        /// <summary>
        /// 設定ファイルパス取得処理<br>
        /// </summary>
        public static string GetInstallDataErrPath()
        {
            // Stays "" unless the Desktop image folder exists, so callers read "" as not found.
            string strPiture = "";
            string strErrPath = "";
            try 
            {
                // Same lookup as the Pictures one but under the Desktop; no trailing backslash
                // here, GetInstallDataPath adds it.
                strErrPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                if (true == Directory.Exists(strErrPath))
                {
                    strErrPath = strErrPath + ImageFolder;
                    if (true == Directory.Exists(strErrPath))
                    {
                        strPiture = strErrPath;
                    }
                }
                
                return strPiture;
            }
            catch (Exception ex)
            {
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                return "";
            }
        }
        /// <summary>
        /// エラーメッセージ処理<br>
        /// </summary>
        /// <param name="errCode">メソッド名</param>
        /// <param name="ex">Excepitonクラス</param>
        public static DialogResult ErrCodeMessage(string errCode, Exception ex)
        {            
            // Text is the method name followed directly by the exception's ToString output (type,
            // message, stack trace) with no separator; only an OK button.
            DialogResult ret = MessageBox.Show(errCode + ex, "エラー");
            return ret;
        }
		/// <summary>
        /// レジストリ削除（設定ファイル削除）処理２<br>
        /// </summary>
        /// <returns>true:処理継続　false:処理中止</returns>
        private static bool DeleteConfig2()
        {
            // The companion is LinkFile + ".exe" in this assembly's own folder, e.g. folder D
            // gives D\cocodori.exe; a missing file leaves this false.
            bool    ret = false;
            try 
            {
                //レジストリ削除exeプロセスを起動する
                string sExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // 文字列を連結して実行ファイルパスを作成
                sExePath = sExePath + "\\" + LinkFile + ".exe";
                //ファイルが存在するか確認
                if (true == File.Exists(sExePath))
                {
                    // Uninst引数追加して別プロセス開始
                    Process p = Process.Start(sExePath, "Uninst");
                    //プロセスが終了するまで待機する
                    p.WaitForExit();
                    //成功か確認
                    if (p.ExitCode == 0)
                    {
                        ret = true;
                    }
                }

                // WaitForExit above blocks with no time limit; true only when the companion
                // existed, started and exited with code 0.
                return ret;
            }
            catch (Exception ex)
            {
                // Start or wait failures show a dialog and count as failure.
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
        }
		/// <summary>
        /// ユーザ情報削除処理<br>
        /// </summary>
        /// <returns>true:処理継続　false:処理中止</returns>
        private static bool DeleteFunction2()
        {
            try
            {
                bool ret = false;
                // Same confirmation as DeleteFunction but with no folder to remove, only the
                // companion run; Main ignores the result.
                DialogResult dr = QuestionBox();
                //「OK」が選択されたとき
                if (DialogResult.OK == dr)
                {
                    // 設定ファイル削除
                    if (DeleteConfig2() == true)
                    {
                        // 削除成功
                        ret = true;
                    }
                }
                return ret;
            }
            catch (Exception ex)
            {
                ErrCodeMessage(MethodInfo.GetCurrentMethod().Name, ex);
                return false;
            }
        }
        /// <summary>
        /// ファイル削除警告メッセージ表示処理<br>
        /// </summary>
        /// <returns>DialogResult</returns>
        private static DialogResult QuestionBox()
        {
            // Button2 makes Cancel the default so pressing Enter does not delete;
            // DefaultDesktopOnly shows the box on the active desktop since there is no owner
            // window.
            DialogResult dr = MessageBox.Show(
            "ユーザデータを削除しますか？",
            "確認",
            MessageBoxButtons.OKCancel,
            MessageBoxIcon.Exclamation,
            MessageBoxDefaultButton.Button2,
            MessageBoxOptions.DefaultDesktopOnly);
            // Both callers treat only OK as consent.
            return dr;
        }     
    }
}
