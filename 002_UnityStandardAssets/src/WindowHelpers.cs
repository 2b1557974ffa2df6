/*
 * Brings the current process's window to the front. It enumerates the top-level windows and takes
 * the first one owned by this process id.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public static class WindowHelpers
{
	public static void ShowCurrentWindow()
	{
		var hwnd = FindWindowWithThreadProcessId(Process.GetCurrentProcess().Id);
		Win32Helpers.ShowWindowAsync(hwnd, 10);
	}

	internal static IntPtr FindWindowWithThreadProcessId(int processId)
	{
	    var window = new IntPtr();
		Win32Helpers.EnumWindows((wnd, param) =>
		{
			var processIdForWindow = 0;
			Win32Helpers.GetWindowThreadProcessId(wnd, out processIdForWindow);
			if (processIdForWindow == processId)
			{
				window = wnd;
				// Returning false stops EnumWindows at the first match, and returning true keeps
				// the enumeration going.
				return false;
			}
			return true;
		}, IntPtr.Zero);
		// If no window matched, the handle stays zero. An error is logged and the zero handle is
		// still returned.
		if(window.Equals(IntPtr.Zero))
		{
			UnityEngine.Debug.LogError("Could not find any window with process id " + processId);
		}

		return window;
	}
}
