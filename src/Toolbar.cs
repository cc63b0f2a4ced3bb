/*
 * Wraps WinForms key events for script and COM callers, and hosts a set of toolbars built from XML
 * that is read from a file, a URL or a string. Parsed toolbars are kept by name in one dictionary;
 * ShowToolbar puts one of them into the control's Controls and records it in currentTB. Every item
 * query and item show or hide call goes to currentTB, so until a toolbar has been shown these
 * calls throw NullReferenceException. Each toolbar's click, change and drop-down events are passed
 * on through the matching public events. Public calls report any exception to
 * UnhandledErrorHandler and then rethrow it.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;
using Aras.Diagnostics;
using Aras.Client.Controls.ImageLoader;

#endregion

namespace Aras.Client.Controls
{
    public delegate void OnKeyUpEventHandler(IBaseComIncoming el, KeyEventArgsWrapper e);
    internal delegate void OnTBTextChangedHandler(IBaseComIncoming sender);

    /// <summary>
    /// A late-bound IDispatch interface, so script clients can read key state by name; each value
    /// can be read either as a property or through a method.
    /// </summary>
    [Guid("F8B03CAA-B9AF-405d-8AC6-B7F8D6755FFF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IKeyEventArgsWrapperComIncoming
    {
        /// <summary>
        /// The key without modifier flags, taken from KeyEventArgs.KeyCode. For example, Ctrl+A
        /// gives 65, and Control reads true.
        /// </summary>
        int keyCode { get; }
        bool Control { get; }
        bool Shift { get; }
        int getKeyCode();
        bool isShiftDown();
        bool isControlDown();
    }

    /// <summary>
    /// ClassInterfaceType.None means COM clients see only the members of
    /// IKeyEventArgsWrapperComIncoming.
    /// </summary>
    [Guid("C765B3CA-8FA1-49ad-842C-FF6AA6FED66F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class KeyEventArgsWrapper : IKeyEventArgsWrapperComIncoming
    {
		/// <summary>
		/// Values are read from these args each time they are asked for, not stored when the
		/// wrapper is made.
		/// </summary>
		private System.Windows.Forms.KeyEventArgs ev;
		internal KeyEventArgsWrapper(System.Windows.Forms.KeyEventArgs ev)
        {
            this.ev = ev;
        }
        /// <summary>
        /// The property getters call the method forms, so a property and its method always give the
        /// same value.
        /// </summary>
        public int keyCode { get { try { return getKeyCode(); } catch (Exception exception) { UnhandledErrorHandler.HandleException(exception); throw; } } }
        public bool Control { get { try { return isControlDown(); } catch (Exception exception) { UnhandledErrorHandler.HandleException(exception); throw; } } }
        public bool Shift { get { try { return isShiftDown(); } catch (Exception exception) { UnhandledErrorHandler.HandleException(exception); throw; } } }

		public int getKeyCode()
        {
            try
            {
                // Casts the Keys enum value to its number, for example Keys.Enter gives 13.
                return (int)ev.KeyCode;
            }
            catch (Exception exception) {
                UnhandledErrorHandler.HandleException(exception);
                throw;
            }
        }

        public bool isShiftDown()
        {
            try
            {
                return ev.Shift;
            }
            catch (Exception exception) {
                UnhandledErrorHandler.HandleException(exception);
                throw;
            }
        }

        public bool isControlDown()
        {
            try
            {
                return ev.Control;
            }
            catch (Exception exception) {
                UnhandledErrorHandler.HandleException(exception);
                throw;
            }
        }
    }

    /// <summary>
    /// The control a host page or program embeds: it loads toolbar definitions, shows one toolbar
    /// at a time and passes the toolbars' events on to the host.
    /// </summary>
    [Guid("75995E5C-7364-43fa-B696-C78BA36CAA9C")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IToolbarComEvents))]
    [ComVisible(true)]
    public class Toolbar : UserControl, IToolbarComIncoming
    {
        /// <summary>
        /// Each of these events is null while the host has no handler, so the forwarders check it
        /// before invoking.
        /// </summary>
        public event OnLoadEventHandler Onload;
        public event OnClickEventHandler Onclick;
        public event OnChangeToolbarHandler OnChange;
        public event OnDropDownItemClick OnDropDownItemClick;

        /// <summary>
        /// When on, the first click on an inactive window both activates it and reaches the toolbar.
        /// </summary>
        public static bool ClickThrough;

        /// <summary>
        /// Read by the toolbars and the loaders as they are built, so a host sets them before loading.
        /// A null font leaves the stock font.
        /// </summary>
        public Font ToolbarFont { get; set; }
        public int TopBorder { get; set; }
        public int BottomBorder { get; set; }
        /// <summary>
        /// Set to 24 by 24 in the constructor unless the host changes it.
        /// </summary>
        public Size ButtonsSize { get; set; }

        /// <summary>
        /// ShowLabels sets this flag before it asks each loader to assign its images again.
        /// </summary>
        internal bool _displayLabels = true;
        /// <summary>
        /// Stays null until the first ShowToolbar call; GetActiveToolbar returns null until then.
        /// </summary>
        internal TToolbar currentTB;
        internal string imageBase = "";
        internal List<ImageLoaderBase> imageLoaders = new List<ImageLoaderBase>();
        /// <summary>
        /// Keyed by toolbar Name with the default case-sensitive ordinal string comparison, so
        /// "Main" and "main" are two entries.
        /// </summary>
        private Dictionary<string, TToolbar> toolbars = new Dictionary<string, TToolbar>();

        public Toolbar()
        {
            ButtonsSize = new Size(24, 24);
        }

        /// <summary>
        /// An empty or non-numeric string gives -1.
        /// </summary>
        internal static int StrToInt(string str)
        {
            int result;
            // Integer style allows a sign and white space around the digits, so " 12" gives 12 and
            // "3.5" gives -1. A literal "-1" gives the same -1 as a failed parse.
            return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : -1;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Onload != null)
            {
                // Runs after base.OnLoad, so handlers on the control's own Load event run before
                // the host's Onload.
                Onload.Invoke();
            }
        }

        public void LoadXml(string filePath)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                // XmlDocument.Load accepts a file path or a URL; a malformed document throws
                // XmlException, which is reported and then rethrown.
                doc.Load(filePath);
                LoadToolbars(doc);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public void LoadToolbarFromStr(string toolbarStr)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(toolbarStr);
                LoadToolbars(doc);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Each toolbar element becomes a TToolbar. One that has the id of a loaded toolbar replaces
        /// it, and takes its place on screen when the old one was shown.
        /// </summary>
        private void LoadToolbars(XmlDocument doc)
        {
            // The "//toolbar" query matches toolbar elements at any depth, in document order; if
            // it matches nothing, the loaded set stays as it was.
            foreach (XmlNode node in doc.SelectNodes("//toolbar"))
            {
                // Handlers are attached before the toolbar is stored, so its events reach the host
                // from the moment it can be shown.
                TToolbar tb = new TToolbar(node, this);
                tb.Onclick += new OnClickEventHandler(tb_Onclick);
                tb.OnChange += new OnChangeToolbarHandler(tb_OnChange);
                tb.OnDropDownItemClick += new OnDropDownItemClick(tb_OnDropDownItemClick);

                TToolbar old;
                // Leaves old null when no toolbar with this name is stored yet.
                toolbars.TryGetValue(tb.Name, out old);
                // The indexer overwrites an existing entry, where Add would throw
                // ArgumentException for a repeated name.
                toolbars[tb.Name] = tb;
                if (old != null)
                {
                    // The order matters here. The new toolbar must already be in the dictionary,
                    // because ShowToolbar looks it up by name, and the old one is disposed only
                    // after it has left the screen. For example, if toolbar A is shown and A is
                    // loaded again, the new A is shown and the old A is disposed.
                    if (old == currentTB)
                    {
                        ShowToolbar(tb.Name);
                    }
                    old.Dispose();
                }
            }
        }

        /// <summary>
        /// These three handlers pass the toolbar's arguments to the host unchanged.
        /// </summary>
        private void tb_Onclick(IBaseComIncoming el)
        {
            if (Onclick != null)
            {
                Onclick.Invoke(el);
            }
        }

        private void tb_OnChange(IBaseComIncoming el)
        {
            if (OnChange != null)
            {
                OnChange.Invoke(el);
            }
        }

        private void tb_OnDropDownItemClick(string text)
        {
            if (OnDropDownItemClick != null)
            {
                OnDropDownItemClick.Invoke(text);
            }
        }

        /// <summary>
        /// Puts the toolbar in place of the one shown before and makes it the active one. An unknown
        /// id throws KeyNotFoundException.
        /// </summary>
        public void ShowToolbar(string id)
        {
            try
            {
                // The lookup comes before any change to Controls, so an unknown id leaves the
                // shown toolbar on screen.
                TToolbar tb = toolbars[id];
                // Suspending layout means the remove and the add cause only one layout pass.
                SuspendLayout();
                if (currentTB != null)
                {
                    // The toolbar is removed but not disposed, so it stays in the dictionary and
                    // can be shown again later.
                    Controls.Remove(currentTB);
                }
                Controls.Add(tb);
                currentTB = tb;
                ResumeLayout();
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// The loaders assign their images again, so buttons already loaded change too.
        /// </summary>
        public void ShowLabels(bool isShow)
        {
            try
            {
                _displayLabels = isShow;
                // Only loaders already in imageLoaders are updated here.
                foreach (ImageLoaderBase loader in imageLoaders)
                {
                    loader.AssignImages();
                }
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// A folder path or URL that image attributes loaded from now on are resolved against.
        /// </summary>
        public void SetImageBase(string ImageBase)
        {
            try
            {
                imageBase = ImageBase;
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Because this method uses new rather than override, a caller holding a Control reference
        /// gets the base Show without the error reporting.
        /// </summary>
        public new void Show()
        {
            try
            {
                base.Show();
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public IBaseComIncoming GetItem(string id)
        {
            try
            {
                // Looks the id up only in the active toolbar, even if another loaded toolbar has
                // an item with that id.
                return currentTB.GetElement(id);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public void ShowItem(string itemName)
        {
            try
            {
                // A call before any ShowToolbar throws NullReferenceException, which is reported
                // and rethrown.
                currentTB.ShowItem(itemName);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public void HideItem(string itemName)
        {
            try
            {
                currentTB.HideItem(itemName);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        public ITToolbarComIncoming GetActiveToolbar()
        {
            try
            {
                // Returns the shown toolbar itself, so a COM caller can call it directly.
                return currentTB;
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Disabling the control disables every toolbar item with it.
        /// </summary>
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
                // Re-enabling the control makes toolbar items usable again, except those that are
                // disabled themselves.
                Enabled = true;
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// The item queries below answer for the active toolbar.
        /// </summary>
        public string GetButtonXY(string id)
        {
            try
            {
                return currentTB.GetButtonXY(id);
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
                return currentTB.GetButtonId(label);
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
                return currentTB.IsButtonEnabled(id);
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
                return currentTB.GetButtonLabelById(id);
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
                return currentTB.IsButtonVisible(id);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// The argument is passed to the active toolbar unchanged.
        /// </summary>
        public string GetButtons(string d)
        {
            try
            {
                return currentTB.GetButtons(d);
            }
            catch (Exception ex)
            {
                UnhandledErrorHandler.HandleException(ex);
                throw;
            }
        }
    }
}
