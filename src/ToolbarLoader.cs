/*
 * Delegate signatures for toolbar events: click and change pass the affected element, while
 * drop-down selection passes only text.
 */
namespace Aras.Client.Controls
{
    public delegate void OnChangeToolbarHandler(IBaseComIncoming el);
    public delegate void OnClickEventHandler(IBaseComIncoming el);
    public delegate void OnDropDownItemClick(string text);
    public delegate void OnLoadEventHandler();
}
