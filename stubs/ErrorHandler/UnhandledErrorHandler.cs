// Stand-in for the separate error-reporting library that the control's scripted methods call.
// That library is not to be had here; this one writes each exception it is handed to standard error.
using System;

namespace Aras.Diagnostics
{
    public static class UnhandledErrorHandler
    {
        public static void HandleException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
