/*
 * Gives the player window's client area in screen coordinates. It does this by mapping the client
 * origin and the client bottom-right corner of _hwnd to the screen.
 */
using UnityEngine;

internal class UnityPlayerViewportBoundsProvider : EyeXViewportBoundsProvider
{
	protected override Rect GetViewportLogicalBounds()
	{
		var clientRect = new Win32Helpers.RECT();
		Win32Helpers.GetClientRect(_hwnd, ref clientRect);

		var windowTopLeft = new Win32Helpers.POINT();
		Win32Helpers.ClientToScreen(_hwnd, ref windowTopLeft);

		var windowBottomRight = new Win32Helpers.POINT { x = clientRect.right, y = clientRect.bottom };
		Win32Helpers.ClientToScreen(_hwnd, ref windowBottomRight);

		// A client area of 800×600 whose origin sits at screen (100,50) gives
		// Rect(100,50,800,600).
		return new Rect(windowTopLeft.x, windowTopLeft.y, windowBottomRight.x - windowTopLeft.x, windowBottomRight.y - windowTopLeft.y);
	}
}
