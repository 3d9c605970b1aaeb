/*
 * SendMessage with WM.SETREDRAW and a wParam of FALSE stops a window from repainting, and TRUE
 * lets it repaint again.
 */
using System;
using System.Runtime.InteropServices;

namespace ResxReader {
  /// <summary>The user32 calls and constants that ControlRedrawLock sends</summary>
  internal static class Win32ApiInteraction {
    public const int FALSE = 0;
    public const int TRUE = 1;

    public enum WM : int {
      SETREDRAW = 0x000B
    }

    [DllImport("user32.dll")]
    public static extern IntPtr SendMessage(IntPtr hWnd, WM msg, int wParam, int lParam);
  }
}
