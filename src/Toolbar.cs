#region Using directives

using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Aras.Diagnostics;

#endregion

namespace Aras.Client.Controls
{
    /// <summary>
    /// Callback raised on key-up; the event details reach handlers wrapped so COM and script
    /// callers can read them.
    /// </summary>
    public delegate void OnKeyUpEventHandler(IBaseComIncoming el, KeyEventArgsWrapper e);
    internal delegate void OnTBTextChangedHandler(IBaseComIncoming sender);

    [Guid("F8B03CAA-B9AF-405d-8AC6-B7F8D6755FFF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IKeyEventArgsWrapperComIncoming
    {
        int keyCode { get; }
        bool Control { get; }
        bool Shift { get; }
        int getKeyCode();
        bool isShiftDown();
        bool isControlDown();
    }

    [Guid("C765B3CA-8FA1-49ad-842C-FF6AA6FED66F")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class KeyEventArgsWrapper : IKeyEventArgsWrapperComIncoming
    {
		private System.Windows.Forms.KeyEventArgs ev;
		/// <summary>
		/// Internal so only this assembly can build a wrapper; COM callers receive instances but
		/// cannot create them with arguments.
		/// </summary>
		internal KeyEventArgsWrapper(System.Windows.Forms.KeyEventArgs ev)
        {
            this.ev = ev;
        }
        /// <summary>
        /// Each COM property delegates to its method, so a failure may be reported to the error
        /// handler twice, once in the method and once here, before it is rethrown.
        /// </summary>
        public int keyCode { get { try { return getKeyCode(); } catch (Exception exception) { UnhandledErrorHandler.HandleException(exception); throw; } } }
        public bool Control { get { try { return isControlDown(); } catch (Exception exception) { UnhandledErrorHandler.HandleException(exception); throw; } } }
        public bool Shift { get { try { return isShiftDown(); } catch (Exception exception) { UnhandledErrorHandler.HandleException(exception); throw; } } }

		public int getKeyCode()
        {
            try
            {
                // Returns the Keys value without modifier flags, so Shift and Control must be read
                // separately.
                return (int)ev.KeyCode;
            }
            catch (Exception exception) {
                // Reported before rethrowing so the failure is recorded even if the COM caller
                // swallows the error.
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
}
