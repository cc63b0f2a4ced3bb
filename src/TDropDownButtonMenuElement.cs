/*
 * Models a COM-visible entry in a toolbar drop-down menu that can hold nested child entries of its
 * own. Children added through Add get a click handler that wraps the clicked child in
 * ToolStripItemClickedEventArgs and forwards it to button_DropDownItemClicked on the toolbar's
 * currentTB, where only entries without children raise the item-click event. The remaining COM
 * methods read or set name, bounds, check and enabled state, and each passes any exception to
 * UnhandledErrorHandler.HandleException before rethrowing it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Aras.Diagnostics;

namespace Aras.Client.Controls
{
    [Guid("0595011D-6C29-4c9a-AAB1-806C608A412A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class TDropDownButtonMenuElement : ToolStripMenuItem, ITDropDownButtonMenuElementComIncoming, IBaseComIncoming
    {
        /// <summary>
        /// Shared toolbar; handed to every child entry and used to route their clicks through
        /// currentTB.
        /// </summary>
        Toolbar toolbar;

        internal TDropDownButtonMenuElement(Toolbar toolbar)
        {
            this.toolbar = toolbar;
        }

        #region ITDropDownButtonMenuElementComIncoming Members

        /// <summary>
        /// Adds a nested child and returns the concrete type, with no image or check options; null
        /// or empty text falls back to cmdId, and the finally block disposes the child only if it
        /// was never added.
        /// </summary>
        public TDropDownButtonMenuElement Add(string cmdId, string text)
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
                    // Nested clicks are forwarded by hand, because the toolbar listens only to the
                    // top-level button's DropDownItemClicked.
                    newMenuItm.Click += newMenuItm_Click;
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
        /// The receiver reads only ClickedItem, so the clicked child's Name is reported when that
        /// child has no children of its own; this entry is passed merely as the sender.
        /// </summary>
        void newMenuItm_Click(object sender, EventArgs e)
        {
            ToolStripItem btn = (ToolStripItem)sender;
            ToolStripItemClickedEventArgs eToSend = new ToolStripItemClickedEventArgs(btn);
            toolbar.currentTB.button_DropDownItemClicked(this, eToSend);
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

        public string GetBounds()
        {
            try
            {
                // Bounds are relative to the owning drop-down, not to the toolbar; the format is
                // "left|top|width|height".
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

        public bool GetCheck()
        {
            try
            {
                return Checked;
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
