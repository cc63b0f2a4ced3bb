/*
 * Sets a drop-down menu item's image from a URL; the drop-down button serves only to bind the base
 * loader to its toolbar, and AssignImages stores whatever GetImage returns, null included.
 */
using System.Windows.Forms;
using Aras.Client.Controls;

namespace Aras.Client.Controls.ImageLoader
{
  class ToolStripImageLoader : ImageLoaderBase
  {
    private string imageUrl;
    private ToolStripItem toolStripItem;

    internal ToolStripImageLoader(string imageUrl, ToolStripItem toolStripItem, TDropDownButton tDropDownButton)
      : base(tDropDownButton.toolbar, imageUrl)
    {
      this.imageUrl = imageUrl;
      this.toolStripItem = toolStripItem;
    }

    public override void AssignImages()
    {
      this.toolStripItem.Image = GetImage(this.imageUrl);
    }
  }
}
