using System;
using System.Runtime.InteropServices;

namespace Aras.Client.Controls
{
    /// <summary>
    /// Every element handed to script is typed as this interface; GetId tells the handler which
    /// element it got. The Guid must stay fixed for existing clients.
    /// </summary>
    [Guid("FF86ED83-DB4C-4d4d-AFCE-2D3FF10BDB7B"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IBaseComIncoming
    {
        string GetId();
    }
}
