/*
 * Finds another running process with this program's name, locates its window titled "常駐", and
 * posts it WM_TASK. Nothing is sent if either search finds nothing.
 */
using System;
using System.Diagnostics;

namespace cocodori
{
	internal static partial class Program
	{
		/// ================
		/// <summary>
		///  起動済みのプロセスの常駐ウィンドウに履歴表示を依頼する
		/// </summary>
		/// ================
		private static void ShowPrevProcess()
		{
			Process cur = Process.GetCurrentProcess();
			foreach (Process p in Process.GetProcessesByName(cur.ProcessName))
			{
				if (p.Id != cur.Id)
				{
					target_proc = p;
					break;
				}
			}
			if (target_proc == null)
			{
				return;
			}

			// EnumerateWindows reads target_proc and writes target_hwnd, so target_proc must be
			// set before this call.
			EnumWindows(new EnumerateWindowsCallback(EnumerateWindows), 0);

			if (target_hwnd != IntPtr.Zero)
			{
				PostMessage(target_hwnd, (uint)Form0.USER_EVENT.WM_TASK, IntPtr.Zero, IntPtr.Zero);
			}
		}
	}
}
