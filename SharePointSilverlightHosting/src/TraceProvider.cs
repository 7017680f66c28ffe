using System;
using System.Diagnostics;

namespace SharePointSilverlightHosting {
    /// <summary>
    /// Sends the part's Trace.WriteLine lines to the server's log, its standard output.
    /// </summary>
    public static class TraceProvider {
        static bool _registered = false;

        public static void RegisterTraceProvider() {
            lock (typeof(TraceProvider)) {
                if (_registered)
                    return;
                Trace.Listeners.Add(new TextWriterTraceListener(Console.Out, "SharePointSilverlightHosting"));
                Trace.AutoFlush = true;
                _registered = true;
            }
        }
    }
}
