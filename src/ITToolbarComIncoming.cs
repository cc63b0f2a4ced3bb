/*
 * Defines the late-bound COM contract for one toolbar, where callers address items by string id or
 * label and get positions and sizes back as strings.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Aras.Client.Controls
{
    [Guid("3224B4B9-6D22-4a1c-9001-A8DCE79ABDCC")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ITToolbarComIncoming : IBaseComIncoming
    {
        string GetId();
        /// <summary>
        /// The result is typed as the shared base interface, so the caller must know the element's
        /// kind before calling kind-specific members.
        /// </summary>
        IBaseComIncoming GetElement(string id);
        void HideItem(string id);
        void ShowItem(string id);
        string GetItemSize(string id);
        string GetButtonXY(string id);
        string GetButtonId(string label);
        bool IsButtonEnabled(string id);
        string GetButtonLabelById(string id);
        bool IsButtonVisible(string id);
        string GetButtons(string d);
    }
}
