/*
 * Builds a COM-visible tool strip from an XML toolbar node, creating a button, drop-down button,
 * combo box, separator or text box for each recognised child element. Their events are wired to
 * three internal events: clicks and drop-down openings raise Onclick, combo selection changes
 * raise OnChange, and leaf menu-entry clicks raise OnDropDownItemClick with the entry's name.
 * Combo boxes and text boxes may get a caption label, inserted as its own strip item just before
 * them and linked through controlLabel, so that visibility and size queries treat the pair as one.
 * The COM queries find items by Name, text or position, mostly returning an empty string or false
 * when nothing matches.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using Aras.Diagnostics;

namespace Aras.Client.Controls
{
  /// <summary>
  /// The COM-visible container for controls
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("6D706A31-A801-4756-A531-840C6697DD75")]
  [ComVisible(true)]
  public class TToolbar : ToolStrip, ITToolbarComIncoming, IBaseComIncoming
  {
  #region Events
    /// <summary>
    /// Each is raised only when it has subscribers, with the sender item or, for drop-down entries,
    /// the clicked entry's Name.
    /// </summary>
    internal event OnChangeToolbarHandler OnChange;
    internal event OnClickEventHandler Onclick;
    internal event OnDropDownItemClick OnDropDownItemClick;
  #endregion

    /// <summary>
    /// Source of the font, border widths and button size; not set by the parameterless constructor.
    /// </summary>
    private Toolbar toolbar;

    internal TToolbar()
    { }
    /// <summary>
    /// Processes <paramref name="xNode"/> values to construct toolbar controls
    /// </summary>
    internal TToolbar(XmlNode xNode, Toolbar toolbar)
    {
      this.toolbar = toolbar;
      XmlElement tElement = (XmlElement)xNode;
      this.Name = tElement.GetAttribute("id");
      this.GripStyle = ToolStripGripStyle.Hidden;
      this.Dock = DockStyle.Fill;
      this.RenderMode = ToolStripRenderMode.Professional;      
      
      // Set before the children are built, because combo boxes, text boxes and captions copy
      // this.Font when they are created.
      if (toolbar.ToolbarFont != null)
      {
        this.Font = toolbar.ToolbarFont;
      }
      
      if (!xNode.HasChildNodes) return;					//there are no button definitions

      // Child nodes are visited in document order, which becomes the strip's item order; unknown
      // names, comments and text nodes fall through the switch.
      foreach (XmlNode item in xNode)
      {
        switch (item.Name)
        {
          case "button":
            AddButton((XmlElement)item);
            break;
          case "drop_down_button":
            AddDropDownButton((XmlElement)item);
            break;
          case "choice":
            AddChoice((XmlElement)item);
            break;
          case "separator":
            AddSeparator();
            break;
          case "edit":
            AddEditButton((XmlElement)item);
            break;
        }
      }
    }
   protected override void WndProc(ref Message m)
    {
      // The base call fills m.Result with the default activation reply, which ClickThroughSupport
      // may then change.
      base.WndProc(ref m);
      ClickThroughSupport.OnMouseActivateNotification(Toolbar.ClickThrough, ref m);
    }
    private void AddButton(XmlElement bElement)
    {
      TButton button = null;
      try
      {
        button = new TButton(bElement, toolbar);
        // Pressing any plain button moves focus to the strip.
        button.MouseDown += new MouseEventHandler(button_MouseDown);
        button.Click += new EventHandler(button_Click);
        this.Items.Add(button);
        // Once added, the strip owns the item; nulling the local keeps the finally block from
        // disposing it. Every Add method below follows the same pattern.
        button = null;
      }
      finally
      {
        if (button != null)
          button.Dispose();
      }
    }

    private void AddDropDownButton(XmlElement mElement)
    {
      TDropDownButton mButton = null;
      try
      {
        mButton = new TDropDownButton(mElement, toolbar);
        mButton.DropDownItemClicked += new ToolStripItemClickedEventHandler(button_DropDownItemClicked);
        // Opening the drop-down raises Onclick with the drop-down button as sender, the same as a
        // plain button click.
        mButton.DropDownOpening += new EventHandler(button_Click);//I don't nkow why but paremetrs of Click event are different to those used by Button
        this.Items.Add(mButton);
        mButton = null;
      }
      finally
      {
        if (mButton != null)
          mButton.Dispose();
      }
    }

    /// <summary>
    /// Internal so that nested menu entries can forward their clicks here. Only leaf entries raise
    /// OnDropDownItemClick, with their Name, while an entry with children just opens its submenu.
    /// ClickedItem must be a ToolStripMenuItem, or the cast throws.
    /// </summary>
    internal void button_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      ToolStripMenuItem item = (ToolStripMenuItem)e.ClickedItem;
      if (item.DropDownItems.Count <= 0) //we clicked on the child - the real element.
      {
        if (OnDropDownItemClick != null)
        {
          OnDropDownItemClick.Invoke(item.Name);
        }
      }
    }

    private void button_MouseDown(object sender, MouseEventArgs e)
    {
      this.Focus();
    }

    /// <summary>
    /// sender is the clicked button or the opening drop-down button, cast to IBaseComIncoming for
    /// the Onclick subscribers.
    /// </summary>
    private void button_Click(object sender, EventArgs e)
    {
      if (Onclick != null)
      {
        Onclick.Invoke((IBaseComIncoming)sender);
      }
    }
    
    private void AddSeparator()
    {
      ToolStripSeparator separator = null;
      try
      {
        separator = new ToolStripSeparator();
        // The separator is inset vertically by the toolbar's top and bottom border widths.
        separator.Margin = new Padding(0, toolbar.TopBorder, 0, toolbar.BottomBorder);
        this.Items.Add(separator);
        separator = null;
      }
      finally
      {
        if (separator != null)
          separator.Dispose();
      }
		}
        
    private void AddChoice(XmlElement cNode)
    {
      TComboBox cBox = null;
      try
      {
        cBox = new TComboBox(cNode);
        cBox.SelectedIndexChanged += new EventHandler(cBox_SelectedIndexChanged);
        cBox.Font = this.Font;        
        // CreateLabel adds the caption to Items before the box is added, so the caption sits just
        // before the box.
        cBox.controlLabel = CreateLabel(cNode.GetAttribute("label"));
        this.Items.Add(cBox);
        cBox = null;
      }
      finally
      {
        if (cBox != null)
          cBox.Dispose();
      }
    }
    
    private void AddEditButton(XmlElement eNode)
    {
      TTextBox eBox = null;
      try
      {
        eBox = new TTextBox(eNode, toolbar.ButtonsSize);
        eBox.Font = this.Font;
        eBox.controlLabel = CreateLabel(eNode.GetAttribute("label"));
        this.Items.Add(eBox);
        eBox = null;
      }
      finally
      {
        if (eBox != null)
          eBox.Dispose();
      }
    }
    
    /// <summary>
    /// Returns null and adds nothing for a null or empty caption; otherwise the label is already in
    /// Items when it is returned.
    /// </summary>
    private ToolStripLabel CreateLabel(String label)
    {
      ToolStripLabel result = null;
      if (!String.IsNullOrEmpty(label))
      {
        ToolStripLabel infoLabel = null;
        try
        {
          infoLabel = new ToolStripLabel(label);
          infoLabel.TextAlign = ContentAlignment.MiddleCenter;
          // The caption copies the colour once at creation, so later changes to ToolbarBackColor
          // do not reach existing captions.
          infoLabel.BackColor = ToolbarBackColor;
          infoLabel.Font = this.Font;
          infoLabel.Margin = new Padding(1, toolbar.TopBorder, 0, toolbar.BottomBorder);
          Items.Add(infoLabel);
          result = infoLabel;
          infoLabel = null;
        }
        finally
        {
          if (infoLabel != null)
            infoLabel.Dispose();
        }
      }
      return result;
    }

    public Color ToolbarBackColor
    {
      set
      {
        BackColor = value;
      }
      get
      {
        return BackColor;
      }
    }

    /// <summary>
    /// Searches top-level items by Name only and returns the first match or null; entries inside
    /// drop-downs are not found.
    /// </summary>
    private ToolStripItem GetControlById(string id)
    {
      ToolStripItem[] StripItems = this.Items.Find(id, false);
      if (StripItems.Length > 0)
      {
        return StripItems[0];
      }
      return null;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      Rectangle bounds = e.ClipRectangle;
      // Borders are drawn only when the repainted area starts at the top. The bottom line is drawn
      // on the clip's last row, so it lands on the real bottom edge only for full-height repaints.
      if (toolbar.TopBorder != 0 && bounds.Top == 0)
      {
        using (Pen pen = new Pen(SystemColors.ControlLightLight))
        {
          e.Graphics.DrawLine(pen, bounds.Left, 0, bounds.Right, 0);
        }
      }
      if (toolbar.BottomBorder != 0 && bounds.Top == 0)
      {
        using (Pen pen = new Pen(SystemColors.ControlLightLight))
        {
          e.Graphics.DrawLine(pen, bounds.Left, bounds.Height - 1, bounds.Right, bounds.Height - 1);
        }
      }
    }

    /// <summary>
    /// Items that do not implement IBaseComIncoming, such as separators and captions, make the cast
    /// throw InvalidCastException, which is reported and rethrown; an unknown id returns null.
    /// </summary>
    public IBaseComIncoming GetElement(string id)
    {
        try
            {
                return (IBaseComIncoming)GetControlById(id);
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

    public void HideItem(string itemId)
    {
        try
        {
            SetItemVisibility(itemId, false);
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public void ShowItem(string itemId)
    {

        try
        {
            SetItemVisibility(itemId, true);
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    /// <summary>
    /// Unknown ids are ignored; the caption of a text box or combo box is shown or hidden together
    /// with it.
    /// </summary>
    private void SetItemVisibility(string itemId, bool visible)
    {
        ToolStripItem item = GetControlById(itemId);
        if (item != null)
        {
            item.Visible = visible;
            ToolStripLabel itemLabel = GetControlLabelProperty(item);
            if (itemLabel != null)
            {
                itemLabel.Visible = visible;
            }

        }
    }

    private void cBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (OnChange != null)
      {
        //Fire external event
        OnChange.Invoke((IBaseComIncoming)sender);
      }
    }

    public string GetItemSize(string id)
    {
      try
      {
        ToolStripItem tbItem = GetItem(id);

        // With an empty id, the first unnamed item, such as a separator or caption label, replaces
        // any GetItem match.
        if (string.IsNullOrEmpty(id))
        {
          //  ---- uses for get size for toolbar
          foreach (ToolStripItem item in this.Items)
          {
            if (string.IsNullOrEmpty(item.Name))
            {
              tbItem = item;
              break;
            }
          }
        }

        if (tbItem == null)
        {
          return "";
        }

        Rectangle boundRect = tbItem.Bounds;
        int width = boundRect.Width;
        // A caption's width is added: an 88-wide, 21-high box with a 40-wide caption reports
        // "128,21".
        ToolStripLabel label = GetControlLabelProperty(tbItem);
        if (label != null)
        {
          width += label.Width;
        }
        return width + "," + boundRect.Height;
      }
      catch (Exception ex)
      {
        UnhandledErrorHandler.HandleException(ex);
        throw;
      }
    }

    /// <summary>
    /// Only TTextBox and TComboBox carry captions; every other item gives null.
    /// </summary>
    internal static ToolStripLabel GetControlLabelProperty(ToolStripItem tbItem)
    {
      ToolStripLabel label = null;
      TTextBox tb = tbItem as TTextBox;

      if (tb != null)
      {
        label = tb.controlLabel;
      }
      else
      {
        TComboBox cb = tbItem as TComboBox;
        if (cb != null)
        {
          label = cb.controlLabel;
        }

      }
      return label;
    }

    /// <summary>
    /// Linear scan returning the first top-level item whose Name equals id exactly, or null.
    /// </summary>
    private ToolStripItem GetItem(string id)
    {
      foreach (ToolStripItem item in this.Items)
      {
        if (item.Name == id)
        {
          return item;
        }
      }
      return null;
    }

    public string GetButtonXY(string id)
    {
        try
        {
            ToolStripItem tbItem = GetItem(id);

            if (tbItem == null)
            {
                return "";
            }

            Rectangle boundRect = tbItem.Bounds;

            // Integer centre of the item: bounds (100, 2, 75, 25) give "137,14".
            return (boundRect.Left + boundRect.Width / 2) + "," + (boundRect.Top + boundRect.Height / 2);
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public string GetButtonId(string label)
    {
        try
        {
            // Returns the Name of the first top-level item whose Text equals label exactly, or an
            // empty string.
            foreach (ToolStripItem item in this.Items)
            {
                if (item.Text == label)
                {
                    return item.Name;
                }
            }
            return "";
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public bool IsButtonEnabled(string id)
    {

        try
        {
            ToolStripItem item = GetItem(id);
            // Unknown ids report false instead of throwing.
            return (item != null) && item.Enabled;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public string GetButtonLabelById(string id)
    {
        try
        {
            ToolStripItem tbItem = GetItem(id);

            if (tbItem == null)
            {
                return "";
            }

            return tbItem.Text;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public bool IsButtonVisible(string id)
    {

        try
        {
            ToolStripItem item = GetItem(id);
            return (item != null) && item.Visible;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }
    }

    public string GetButtons(string divider)
    {
        try
        {
            // Checked first, since divider.Length is read at the end.
            if (divider == null)
            {
                throw new ArgumentNullException("divider");
            }

            // Each name is prefixed with the divider and the leading divider is cut off: names a,
            // b, c with ";" build ";a;b;c" and return "a;b;c"; an empty strip returns "".
            string res = "";

            foreach (ToolStripItem item in this.Items)
            {
                res = res + divider + item.Name;
            }
            return res.Length > 0 ? res.Substring(divider.Length) : res;
        }
        catch (Exception ex)
        {
            UnhandledErrorHandler.HandleException(ex);
            throw;
        }

    }
  }
}
