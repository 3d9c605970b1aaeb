/*
 * Suspends painting of a WinForms control from construction until Dispose by sending it the
 * redraw-off message, then turns redraw back on and can optionally repaint the control, so a using
 * block can wrap bulk updates.
 */
using System;
using System.IO.Compression;
using System.Windows.Forms;

namespace ResxReader {
  /// <summary>To lock and unlock control redrawing</summary>
  public sealed class ControlRedrawLock : IDisposable {
    private readonly Control control;
    /// <summary>
    /// True only when the constructor actually sent the redraw-off message; Dispose re-enables
    /// redraw only then, so a control with no handle at construction is never touched later.
    /// </summary>
    private readonly bool disabledRedraw;
    private readonly bool invalidate;
    private bool disposed;

    /// <summary>
    /// Defaults to invalidating, so the control repaints once redraw is back on.
    /// </summary>
    public ControlRedrawLock(Control control) : this(control, true) {}

    public ControlRedrawLock(Control control, bool invalidate) {
      disabledRedraw = false;
      this.control = control;
      this.invalidate = invalidate;
      if (!IsValidControl())
        return;

      // Disable control paint
      // source http://stackoverflow.com/a/11148864 and
      // http://stackoverflow.com/a/487437
      Win32ApiInteraction.SendMessage(this.control.Handle,
          Win32ApiInteraction.WM.SETREDRAW,
          Win32ApiInteraction.FALSE, 0);

      disabledRedraw = true;
    }

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing) {
      if (disposed)
        return;

      // A finalizer call stops here without touching the control, and disposed stays false.
      if (!disposing)
        return;

      // The handle is checked again, so a control whose handle is gone by now is skipped.
      if (IsValidControl() && disabledRedraw) {
        // Reenable control paint
        Win32ApiInteraction.SendMessage(control.Handle,
            Win32ApiInteraction.WM.SETREDRAW,
            Win32ApiInteraction.TRUE, 0);

        if (invalidate) {
          // Passing true also invalidates child controls, so everything changed while redraw was
          // off gets repainted.
          control.Invalidate(true);
        }
      }
      disposed = true;
    }

    private bool IsValidControl() {
      return control != null && control.IsHandleCreated;
    }

    ~ControlRedrawLock() {
      Dispose(false);
    }
  }
}
