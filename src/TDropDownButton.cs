/*
 * Builds a COM-visible toolbar drop-down button from an XML definition. The element's attributes
 * set name, text, tooltip, image and enabled state, and its child elements then become menu
 * entries through Add or AddCheckItem. The singlecheck flag is read while the attributes are
 * processed, before any child is built, and it decides whether check items toggle on their own or
 * are kept mutually exclusive by a shared click handler. Each COM method passes any exception to
 * UnhandledErrorHandler.HandleException and then rethrows it.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection;

using Aras.Diagnostics;
using Aras.Client.Controls.ImageLoader;

namespace Aras.Client.Controls
{
  [Guid("45D2222E-A4FA-4c33-A905-D7E621FC7E56")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class TDropDownButton : ToolStripDropDownButton, ITDropDownButtonComIncoming, IBaseComIncoming
  {
    internal Toolbar toolbar;
    /// <summary>
    /// Set only in the constructor; AddCheckItem reads it when wiring each check item, so it must
    /// be known before the first check item is created.
    /// </summary>
    private bool singleCheck;

    internal TDropDownButton(XmlElement buttonDef, Toolbar toolbar)
    {
      this.toolbar = toolbar;
      this.AutoSize = true;
      // Defaults come before the attributes so the image loader, run when the image attribute is
      // met, can replace them, for example with text-only display when no image loads.
      this.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
      this.ImageScaling = ToolStripItemImageScaling.None;
      this.Text = buttonDef.InnerText;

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
            new DropDownButtonImageLoader(attrNode.Value, this).LoadImages();
            break;
          case "statusmsg":
            // Attribute order decides the label: statusmsg fills an empty label only, so with text
            // first statusmsg is ignored, while statusmsg first is then overwritten by text.
            if (String.IsNullOrEmpty(this.Text))
            {
              this.Text = attrNode.Value;
            }
            break;
          case "disabled":
            // Only the exact value "false" keeps the button enabled; "true", an empty value or
            // anything else disables it.
            this.Enabled = (buttonDef.GetAttribute("disabled") == "false");
            break;
          case "singlecheck":
            // Case-sensitive: "True" leaves singleCheck false.
            singleCheck = (buttonDef.GetAttribute("singlecheck") == "true");
            break;
        }
      }

      String type, label, cmdId, imgFile;

      bool IsChecked;
      bool IsEnabled;

      // Only element children are visited, in document order; elements other than menu and
      // checkitem are skipped.
      foreach (XmlElement itemDef in buttonDef.SelectNodes("*"))
      {
        type = itemDef.LocalName;
        label = "";
        cmdId = itemDef.GetAttribute("id");
        imgFile = itemDef.GetAttribute("image");

        // Missing attributes read as empty strings, so checked defaults to false (compared
        // case-insensitively) and enabled defaults to true unless it is exactly "false".
        IsChecked = itemDef.GetAttribute("checked").ToLowerInvariant() == "true";
        IsEnabled = itemDef.GetAttribute("enabled") != "false";

        // An explicit empty text attribute gives an empty label, which Add and AddCheckItem then
        // replace with the id.
        if (itemDef.HasAttribute("text"))
        {
          label = itemDef.GetAttribute("text");
        }
        else
        {
          label = itemDef.InnerText;
        }

        if (type == "menu")
        {
          // imgFile is always a string, empty when the attribute is absent, so the image argument
          // is never Missing here and a ToolStripImageLoader is created for every child.
          Add(cmdId, label, imgFile);
        }
        else if (type == "checkitem")
        {
          AddCheckItem(cmdId, label, IsChecked, IsEnabled, imgFile);
        }
      }
    }
    #region ITDropDownButtonComIncoming Members

    /// <summary>
    /// Adds a plain entry and returns it; text falls back to cmdId when null or empty. An omitted
    /// COM argument arrives as Missing and skips image loading; any other image value is cast to
    /// string, so a non-string throws InvalidCastException, which is reported and rethrown.
    /// </summary>
    public ITDropDownButtonMenuElementComIncoming Add(string cmdId, string text, [Optional] object image)
    {
        try
        {
            if (string.IsNullOrEmpty(text)) text = cmdId;
            TDropDownButtonMenuElement menuItm = null;
            TDropDownButtonMenuElement result = null;
            try
            {
                menuItm = new TDropDownButtonMenuElement(toolbar);
                menuItm.Text = text;
                menuItm.Name = cmdId;
                if (!(image is Missing))
                    new ToolStripImageLoader((string)image, menuItm, this).LoadImages();

                DropDownItems.Add(menuItm);
                result = menuItm;
                // Nulling the local hands ownership to DropDownItems, so the finally block
                // disposes the entry only when something before the add threw.
                menuItm = null;
            }
            finally
            {
                if (menuItm != null)
                    menuItm.Dispose();
            }
            return result;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public ITDropDownButtonMenuElementComIncoming AddCheckItem(string cmdId, string text, bool isChecked, bool isEnabled, [Optional] object image)
    {
        try
        {
            if (string.IsNullOrEmpty(text)) text = cmdId;
            TDropDownButtonMenuElement newMenuItm = null;
            TDropDownButtonMenuElement result = null;
            try
            {
                newMenuItm = new TDropDownButtonMenuElement(toolbar);
                newMenuItm.Text = text;
                newMenuItm.Name = cmdId;
                newMenuItm.Enabled = isEnabled;
                newMenuItm.Checked = isChecked;
                if (!singleCheck)
                {
                    // Independent mode: each click toggles only this entry.
                    newMenuItm.CheckOnClick = true;
                }
                else
                {
                    // in case of singleCheck property set - parent toolbar item will controll state of checked items.
                    newMenuItm.Click += newMenuItm_Click;
                }

                if (!(image is Missing))
                    new ToolStripImageLoader((string)image, newMenuItm, this).LoadImages();

                DropDownItems.Add(newMenuItm);
                result = newMenuItm;
                newMenuItm = null;
            }
            finally
            {
                if (newMenuItm != null)
                    newMenuItm.Dispose();
            }
            return result;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    /// <summary>
    /// Radio-style handler: unchecks every other entry of the owning button and then checks the
    /// sender, so clicking the checked entry keeps it checked. The casts require the owner to be a
    /// TDropDownButton and every entry a TDropDownButtonMenuElement, which is what Add and
    /// AddCheckItem create; plain entries from Add take part in the unchecking too.
    /// </summary>
    private void newMenuItm_Click(object sender, EventArgs e)
    {
      TDropDownButtonMenuElement senderMenuItem = (TDropDownButtonMenuElement)sender;
      TDropDownButton ownerButton = (TDropDownButton)senderMenuItem.OwnerItem;
      foreach (TDropDownButtonMenuElement menuItem in ownerButton.DropDownItems)
      {
        if (menuItem != senderMenuItem && menuItem.Checked)
        {
          menuItem.Checked = false;
        }
      }
      senderMenuItem.Checked = true;
    }

    public void RemoveAll()
    {
        try
        {
            DropDownItems.Clear();
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public int GetItemCount()
    {
        try
        {
            return DropDownItems.Count;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public void DisplayDropDownArrow(bool isShow)
    {
        try
        {
            ShowDropDownArrow = isShow;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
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

    /// <summary>
    /// Returns Bounds as "left|top|width|height"; a 75 by 25 button at (10, 2) gives "10|2|75|25".
    /// </summary>
    public string GetBounds()
    {
        try
        {
            string[] arr =
            {
                Bounds.Left.ToString(),
                Bounds.Top.ToString(),
                Bounds.Width.ToString(),
                Bounds.Height.ToString()
            };

            return string.Join("|", arr);
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public void SetEnabled(bool isEnabled)
    {
        try
        {
            Enabled = isEnabled;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public void Disable()
    {
        try
        {
            Enabled = false;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public void Enable()
    {
        try
        {
            Enabled = true;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    #endregion
  }
}
