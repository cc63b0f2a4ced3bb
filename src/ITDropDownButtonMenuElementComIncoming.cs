/*
 * Defines the late-bound COM contract for a drop-down menu element, covering its id, bounds, check
 * state, enablement and the list of child entries it holds.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Aras.Client.Controls
{
    [Guid("6FFE4F8D-43D2-4ebe-88DB-62A38EF802A2"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITDropDownButtonMenuElementComIncoming : IBaseComIncoming
    {
        string GetId();
        string GetBounds();
        void SetEnabled(bool isEnabled);
        void Disable();
        void Enable();
        TDropDownButtonMenuElement Add(string cmdId, string text);
        void RemoveAll();
        int GetItemCount();
        bool GetCheck();
    }
}
