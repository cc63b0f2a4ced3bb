/*
 * Rewrites a mouse-activation reply of activate-and-discard into plain activate when click-through
 * is on, so the click that activates an inactive window also reaches the control.
 */
using System;
using System.Windows.Forms;

namespace Aras.Client.Controls
{
  internal static class ClickThroughSupport
  {
    private const uint WM_MOUSEACTIVATE = 0x21;
    private const uint MA_ACTIVATE = 1;
    internal const uint MA_ACTIVATEANDEAT = 2;

    internal static void OnMouseActivateNotification(bool clickThrough, ref Message m)
    {
      if (clickThrough && m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
      {
        m.Result = (IntPtr)MA_ACTIVATE;
      }
    }
  }
}
