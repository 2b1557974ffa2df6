// Stand-in for the eye-tracker SDK's viewport bounds: the game window's handle, for the
// derived provider to measure the window.
using System;
using System.Diagnostics;
using UnityEngine;

public abstract class EyeXViewportBoundsProvider
{
    protected IntPtr _hwnd;

    protected EyeXViewportBoundsProvider()
    {
        _hwnd = WindowHelpers.FindWindowWithThreadProcessId(Process.GetCurrentProcess().Id);
    }

    /// <summary>The game's viewport on the display, in pixels.</summary>
    public Rect GetViewportBounds()
    {
        return GetViewportLogicalBounds();
    }

    protected abstract Rect GetViewportLogicalBounds();
}
