/*
 * Defines the late-bound COM entry point for the whole toolbar control: loading a definition from
 * a file path or a string, choosing which toolbar shows, setting the image base, and showing,
 * hiding, enabling or querying items.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Aras.Client.Controls
{
    [Guid("A489C808-FF16-410a-8589-946B49353E50"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IToolbarComIncoming
    {
        void LoadXml(string filePath);
        void LoadToolbarFromStr(string toolbarStr);
        void ShowToolbar(string id);
        void ShowLabels(bool isShow);
        void SetImageBase(string ImageBase);
        void Show();
        IBaseComIncoming GetItem(string id);
        void ShowItem(string itemName);
        void HideItem(string itemName);
        /// <summary>
        /// Gives access to the per-toolbar contract for calls scoped to the toolbar currently
        /// active.
        /// </summary>
        ITToolbarComIncoming GetActiveToolbar();
        void Disable();
        void Enable();
        string GetButtonXY(string id);
        string GetButtonId(string label);
        bool IsButtonEnabled(string id);
        string GetButtonLabelById(string id);
        bool IsButtonVisible(string id);
        string GetButtons(string d);
    }
}
