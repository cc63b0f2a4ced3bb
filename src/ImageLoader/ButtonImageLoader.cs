using System.Drawing;
using System.Windows.Forms;
using Aras.Client.Controls;

namespace Aras.Client.Controls.ImageLoader
{
  class ButtonImageLoader : ImageLoaderBase
  {
    private string imageUrl;
    private TButton tButton;

    internal ButtonImageLoader(string imageUrl, TButton tButton)
      : base(tButton.toolbar, imageUrl)
    {
      this.imageUrl = imageUrl;
      this.tButton = tButton;
    }

    /// <summary>
    /// Sets the button's image and display style from the loaded image. Layout is suspended for the
    /// whole change so the toolbar lays out once at the end.
    /// </summary>
    public override void AssignImages()
    {
      this.tButton.toolbar.SuspendLayout();
      Image img = GetImage(this.imageUrl);

      Size buttonsSize = tButton.toolbar.ButtonsSize;
      // No image: the button falls back to ImageAndText, which leaves just the text to show.
      if (img == null)
      {
        this.tButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      }
      else if (!this.tButton.toolbar._displayLabels)
      {
        // Icon-only mode: the button is fixed at the toolbar's ButtonsSize, with the image
        // unscaled and centred.
        this.tButton.Image = img;
        this.tButton.ImageScaling = ToolStripItemImageScaling.None;
        this.tButton.ImageAlign = ContentAlignment.MiddleCenter;
        this.tButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
        this.tButton.AutoSize = false;
        this.tButton.Size = buttonsSize;
      }
      else
      {
        // Labels shown: the button is autosized once first, so Width holds the width its text and
        // image need; the style is set first, as the width is measured in the current style.
        this.tButton.Image = img;
        this.tButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        this.tButton.AutoSize = true;                
        if (!tButton.IsOnOverflow)
        {
          //autosize property can change button width. that is why is changed 2 time this property
          //in adition in autoSize = false we should strore width
          int currentButtonWidth = this.tButton.Width;
          this.tButton.AutoSize = false;
          this.tButton.Size = buttonsSize;
          this.tButton.Width = currentButtonWidth;
          this.tButton.ImageScaling = ToolStripItemImageScaling.None;
        }
        else
        {
          //there is overflow button on toolbar we should allow autoSize to specify actual button size
          this.tButton.AutoSize = true;                             
          // Items on the overflow menu keep AutoSize and scale their image to fit the menu row.
          this.tButton.ImageScaling = ToolStripItemImageScaling.SizeToFit;
        }
      }
      
      this.tButton.toolbar.ResumeLayout();
    }
  }
}
