/*
 * Defines the late-bound COM contract for a text box: reading its id, getting and setting its
 * text, and switching it between enabled and disabled.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Aras.Client.Controls
{
    [Guid("030DB388-AADE-4915-A2AD-2F8EBEF0DD4C"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITextBoxComIncoming : IBaseComIncoming
    {
        string GetId();
        string GetText();
        void SetText(string text);
        void SetEnabled(bool flag);
        void Disable();
        void Enable();
    }
}
