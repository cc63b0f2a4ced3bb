/*
 * Builds a COM-visible toolbar text box from an XML edit element. The size attribute, in
 * characters, sets the width, the height follows the toolbar's button height, and id and text give
 * the name and the initial content. An optional caption label, attached by the toolbar after
 * construction, is enabled and disabled along with the box by Enable and Disable, while SetEnabled
 * changes only the box. COM methods pass any exception to UnhandledErrorHandler.HandleException
 * and rethrow it.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Runtime.InteropServices;

using Aras.Diagnostics;

namespace Aras.Client.Controls
{
    [Guid("FE31023E-808E-468b-B67C-519E2B935CF9")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class TTextBox : ToolStripTextBox, ITextBoxComIncoming, IBaseComIncoming
    {
        /// <summary>
        /// Width in characters used when the size attribute is missing or empty.
        /// </summary>
        private int textBoxSize = 3;

        /// <summary>
        /// Caption placed beside the box by the toolbar; stays null when the definition has no
        /// label.
        /// </summary>
        internal ToolStripLabel controlLabel = null;

        internal TTextBox(XmlElement eElement, Size buttonsSize)
        {
            string size = eElement.GetAttribute("size");
            if (!string.IsNullOrEmpty(size))
                textBoxSize = int.Parse(size, CultureInfo.InvariantCulture);
           
            // Width is (characters + 1) times the font size truncated to a whole number, and
            // height is three less than the buttons: size 10 with an 8.25 font and 24-high buttons
            // gives 88 by 21. The font is the one the box has at this point; the toolbar assigns
            // its own font afterwards without recomputing the size.
            this.Size = new Size((textBoxSize + 1) * (int)Font.Size, buttonsSize.Height - 3);
            this.Name = eElement.GetAttribute("id");
            this.Text = eElement.GetAttribute("text");        
        }

        public string GetText()
        {
            try
            {
                return Text;
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public void SetText(string text)
        {
            try
            {
                Text = text;
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public void SetEnabled(bool flag)
        {

            try
            {
                Enabled = flag;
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
                if (controlLabel != null)
                {
                    controlLabel.Enabled = true;
                }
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
                if (controlLabel != null)
                {
                    controlLabel.Enabled = false;
                }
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

    }
}
