// Stand-in for the eye-tracker SDK's Windows calls: a table of windows, which the host fills with
// the game's window, answers them.
using System;
using System.Collections.Generic;
using System.Linq;

public static class Win32Helpers
{
    private static readonly List<Window> Windows = new List<Window>();

    public delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

    /// <summary>For the host: a window of that process at that place on the display.</summary>
    public static IntPtr AddWindow(int processId, int left, int top, int width, int height)
    {
        var window = new Window
        {
            Handle = new IntPtr(Windows.Count + 1),
            ProcessId = processId,
            Bounds = new RECT { left = left, top = top, right = left + width, bottom = top + height }
        };
        Windows.Add(window);
        return window.Handle;
    }

    /// <summary>For the host: the last ShowWindowAsync command the window got.</summary>
    public static int GetShowCommand(IntPtr hWnd)
    {
        return Find(hWnd).ShowCommand;
    }

    /// <summary>
    /// Returns true even when the callback stops the enumeration, where Windows returns zero then.
    /// </summary>
    public static bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam)
    {
        foreach (var window in Windows.ToList())
        {
            if (!lpEnumFunc(window.Handle, lParam))
            {
                break;
            }
        }

        return true;
    }

    public static int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId)
    {
        var window = Find(hWnd);
        lpdwProcessId = window == null ? 0 : window.ProcessId;
        // Gives 1 as the thread id for any known window, not the id of the thread that created it.
        return window == null ? 0 : 1;
    }

    public static bool GetClientRect(IntPtr hWnd, ref RECT lpRect)
    {
        var window = Find(hWnd);
        if (window == null)
        {
            return false;
        }

        // The client area is the whole window, with no frame or title bar taken off as Windows
        // does.
        lpRect = new RECT { right = window.Bounds.right - window.Bounds.left, bottom = window.Bounds.bottom - window.Bounds.top };
        return true;
    }

    public static bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint)
    {
        var window = Find(hWnd);
        if (window == null)
        {
            return false;
        }

        lpPoint.x += window.Bounds.left;
        lpPoint.y += window.Bounds.top;
        return true;
    }

    public static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
    {
        var window = Find(hWnd);
        if (window != null)
        {
            window.ShowCommand = nCmdShow;
        }

        return window != null;
    }

    private static Window Find(IntPtr hWnd)
    {
        return Windows.FirstOrDefault(window => window.Handle == hWnd);
    }

    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    public struct POINT
    {
        public int x;
        public int y;
    }

    private class Window
    {
        public IntPtr Handle;
        public int ProcessId;
        public RECT Bounds;
        public int ShowCommand;
    }
}
