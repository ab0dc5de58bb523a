/*
 * Starts the program from one command-line value read through Form0.GetCommandLine. If there is no
 * value, the program does nothing. "Uninst" deletes the per-user configuration file and exits. Any
 * other value goes through a named mutex on the product name, so only one copy runs. The first
 * instance creates Form0 and runs a message loop, while later instances call ShowPrevProcess
 * instead. EnumerateWindows is an EnumWindows callback that reads the shared target_proc and
 * writes target_hwnd, so target_proc must be set before enumeration starts.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace cocodori
{
	/// <summary>
	/// Program呼出元クラス。
	/// </summary>
	internal static partial class Program
	{
		// Program呼出時引数
		public static string[] ARGSARRAY = new string[] { "Inst", "Task", "Uninst" };
		/// <summary>
		/// The enum values index ARGSARRAY: INST gives "Inst", TASK gives "Task" and UINS gives
		/// "Uninst", so the two lists must stay in the same order.
		/// </summary>
		public enum STARTUP {
			INST
			,TASK
			,UINS
		}
		public const uint argcNum = 2;

		#region "DLLインポート"
		[DllImport("USER32.DLL", CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
		private static extern int ShowWindow(
			// DLLインポートでハンドルや他数値の情報はintPtrクラスで表現する。
			IntPtr hWnd,
			// (Enumクラスと比較する場合の世界はint世界に置き換えて)
			// 呼び出し元と同じ引数はEnumクラスで渡し、違う場合はintで渡す。
			int nCmdShow
		);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
		private static extern bool SetForegroundWindow(
			IntPtr hWnd
		);

		[DllImport("user32.dll")]
		private static extern bool IsWindowVisible(
			IntPtr hWnd
		);

		[DllImport("USER32.DLL", CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
		private static extern IntPtr FindWindow(
			String lpClassName,
			String lpWindowName
		);

		[DllImport("User32.dll")]
		public static extern IntPtr FindWindowEx(
			IntPtr hWndParent, 
			IntPtr hWndChild, 
			String lpClassName, 
			String lpWindowName
		);

		[DllImport("user32.dll", SetLastError = true)]
		private static extern int PostMessage(
			IntPtr hWnd,
			uint Msg,
			IntPtr wParam,
			IntPtr lParam
		);

		[DllImport("user32.dll")]
		private static extern uint GetWindowThreadProcessId(
			IntPtr hWnd, ref uint procId);
		/// <summary>
		/// A callback that returns 0 stops EnumWindows, and any nonzero value moves it on to the
		/// next top-level window.
		/// </summary>
		private delegate int EnumerateWindowsCallback(IntPtr hWnd, int lParam);
		[DllImport("user32")]
		private static extern int EnumWindows(
			EnumerateWindowsCallback lpEnumFunc, int lParam);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		private static extern int GetWindowText(
			IntPtr hWnd,
			System.Text.StringBuilder lpString,
			int nMaxCount
		);
		/// <summary>
		/// Stays Zero unless EnumerateWindows finds a matching window.
		/// </summary>
		private static IntPtr target_hwnd = System.IntPtr.Zero;
		/// <summary>
		/// If this is null, reading target_proc.Id throws, and the catch then shows a message box
		/// for each window enumerated.
		/// </summary>
		private static Process target_proc = null;

		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			// 受け取ったコマンドラインをargsに受け取る
			string arg = Form0.GetCommandLine( argcNum );
			// A null argument makes Main return at once, without a window or mutex.
			if (arg != null) {

				// アンインストール
				if (arg == ARGSARRAY[(int)STARTUP.UINS]) {
					// Uninstall runs before the mutex check, so it works even while another
					// instance is running.
					UninstFunction();
					return;
				}

// -->	プロセスを1つだけ起動させる
				Mutex mt = new Mutex(false, System.Windows.Forms.Application.ProductName);
				// 起動確認
				// Mutexの所有権を要求
				if (mt.WaitOne(0, false)) {
// <— ここまで
					System.Windows.Forms.Application.EnableVisualStyles();
					System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
					// Because Run is called without a form, closing Form0 does not end the loop;
					// only Application.Exit or ExitThread does.
					new Form0();
					System.Windows.Forms.Application.Run();

				} else {

					// 元ウィンド場を表に表示
					ShowPrevProcess();
				}
				// Reached after the message loop ends or after ShowPrevProcess returns.
				mt.Dispose();
			}
		}

		/// ================
		/// <summary>
		///  アンインストール
		/// </summary>
		/// ================
		private static void UninstFunction()
		{
			// Any failure is shown as the method name plus the exception text and is not rethrown.
			try {

				// 共通の設定ファイルを開く
				System.Configuration.Configuration conf =
					System.Configuration.ConfigurationManager.
						OpenExeConfiguration(
							System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal
							);

				// ファイルを削除する
				if (System.IO.File.Exists( conf.FilePath ))
				{
					// The file is recreated only when settings are next saved.
					System.IO.File.Delete( conf.FilePath );
				}
			}
			catch (Exception e ) 
			{
				MessageBox.Show( MethodBase.GetCurrentMethod().Name + " " + e.ToString(), "エラー");
			}
		}
		
		//======================
		// プロセスを検索する
		//======================
		public static int EnumerateWindows(IntPtr hWnd, int lParam)
		{
			System.Text.StringBuilder buff = new System.Text.StringBuilder(1024);
			try
			{
				uint pid = 0;
				GetWindowThreadProcessId(hWnd, ref pid);
				// Windows that belong to other processes are skipped, and enumeration continues.
				if (pid == target_proc.Id)
				{
						GetWindowText(hWnd, buff, buff.Capacity);
						// The title must equal "常駐" exactly; any other title from the same process
						// keeps the search going.
						if ("常駐" == buff.ToString())
						{
							target_hwnd = hWnd;
							return 0;
						}
						else 
						{
							return 1;
						}
				}
				else
				{
					return 1;
				}
			}
			catch (Exception e) 
			{
				MessageBox.Show( MethodBase.GetCurrentMethod().Name + " " + e.ToString(), "エラー");
				return 1;
			}
			finally 
			{
				buff.Length = 0;
				buff.Clear();
			}
		}
	}
}
