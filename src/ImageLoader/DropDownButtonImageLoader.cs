/*
 * Loads a drop-down button's image from a URL through a loader bound to the button's toolbar; the
 * AssignImages override sets the image without scaling and switches the button to text-only
 * display when GetImage yields null.
 */
using System.Windows.Forms;
using Aras.Client.Controls;

namespace Aras.Client.Controls.ImageLoader
{
  class DropDownButtonImageLoader : ImageLoaderBase
  {
    private string imageUrl;
    private TDropDownButton tDropDownButton;

    internal DropDownButtonImageLoader(string imageUrl, TDropDownButton tDropDownButton)
      : base(tDropDownButton.toolbar, imageUrl)
    {
      this.imageUrl = imageUrl;
      this.tDropDownButton = tDropDownButton;
    }

    public override void AssignImages()
    {
      this.tDropDownButton.Image = GetImage(this.imageUrl);
      this.tDropDownButton.ImageScaling = ToolStripItemImageScaling.None;
      if (this.tDropDownButton.Image == null)
      {
        this.tDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
      }
    }   
  }
}
