/*
 * Defines the outgoing IDispatch event interface a COM host implements to receive toolbar load,
 * click, change and drop-down item selection notifications.
 */
using System;
using System.Runtime.InteropServices;

namespace Aras.Client.Controls
{
    [Guid("371AC25C-E758-4136-9031-F9877E87CC56"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComVisible(true)]
    public interface IToolbarComEvents
    {
        /// <summary>
        /// Script sinks bind by these dispatch ids, so renumbering them breaks existing handlers.
        /// </summary>
        [DispId(1610743808)]
        void Onload();

        [DispId(1610743809)/*0x60020001*/]
        void Onclick(IBaseComIncoming el);

        [DispId(1610743810)/*0x60020002*/]
        void OnChange(IBaseComIncoming el);

        [DispId(1610743811/*0x60020003*/)]
        void OnDropDownItemClick(string text);
    }
}
