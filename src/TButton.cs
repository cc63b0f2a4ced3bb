using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Forms;

using Aras.Diagnostics;
using Aras.Client.Controls.ImageLoader;

namespace Aras.Client.Controls
{
  [Guid("D8A19AB1-37AB-4d26-9629-9B54463B0771")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class TButton : ToolStripButton, IBaseComIncoming
  {
    internal Toolbar toolbar;

    /// <summary>
    /// Builds the button from its XML attributes; the inner text is the text unless "text" is
    /// given. The image is loaded last, so its loader measures the button with its final text.
    /// </summary>
    internal TButton(XmlElement buttonDef, Toolbar toolbar)
    {
      this.toolbar = toolbar;
      this.Text = buttonDef.InnerText;
      string imageUrl = null;

      foreach (XmlAttribute attrNode in buttonDef.Attributes)
      {
        switch (attrNode.Name)
        {
          case "id":
            this.Name = attrNode.Value;
            break;
          case "text":
            this.Text = attrNode.Value;
            break;
          case "tooltip":
            this.ToolTipText = attrNode.Value;
            break;
          case "image":
            imageUrl = attrNode.Value;
            break;
          case "statusmsg":
            if (String.IsNullOrEmpty(this.Text))
            {
              this.Text = attrNode.Value;
            }
            break;
          case "disabled":
            this.Enabled = (buttonDef.GetAttribute("disabled") == "false");
            break;
        }
      }

      if (imageUrl != null)
      {
        new ButtonImageLoader(imageUrl, this).LoadImages();
      }
    }

    public string GetId()
    {
      try
      {
        return Name;
      }
      catch (Exception ex)
      {
        UnhandledErrorHandler.HandleException(ex);
        throw;
      }
    }
  }
}
