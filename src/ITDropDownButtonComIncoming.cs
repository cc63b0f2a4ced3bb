using System;
using System.Runtime.InteropServices;

namespace Aras.Client.Controls
{
    /// <summary>
    /// The drop-down button is exposed to script by name; the Guid must stay fixed for existing
    /// clients.
    /// </summary>
    [Guid("1CBDEF09-D085-4b46-BBCE-4A2E59D4A56A"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITDropDownButtonComIncoming : IBaseComIncoming
    {
        ITDropDownButtonMenuElementComIncoming Add(string cmdId, string text, [Optional] object image);
        ITDropDownButtonMenuElementComIncoming AddCheckItem(string cmdId, string text, bool isChecked, bool isEnabled, [Optional] object image);
        void RemoveAll();
        int GetItemCount();
        void DisplayDropDownArrow(bool isShow);
        string GetId();
        string GetBounds();
        void SetEnabled(bool isEnabled);
        void Disable();
        void Enable();
    }
}
