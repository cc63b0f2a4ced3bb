using System;
using System.Runtime.InteropServices;

namespace Aras.Client.Controls
{
    /// <summary>
    /// The combo box is exposed to script by name; the Guid must stay fixed for existing clients.
    /// </summary>
    [Guid("A87277DD-359D-4446-A34C-6B50B9B996EC"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITComboBoxComIncoming : IBaseComIncoming
    {
        string GetItem(int index);
        string GetId();
        int GetItemCount();
        string GetSelectedItem();
        void Add(string id, [Optional] object label);
        void AddSeparator();
        void Remove(string name);
        void RemoveAll();
        int GetSelectedIndex();
        void SetEnabled(bool flag);
        void SetSelected(string id);
        void Enable();
        void Disable();
    }
}
