// Replaces the logging of the maker's shared library (Sollavo.Core.Diagnostics), which no
// registry serves: a logger named after its class, writing through System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Sollavo.Core.Diagnostics
{
    public interface ILog
    {
        void WarnException(string message, Exception exception);

        void ErrorException(string message, Exception exception);
    }

    public static class LogFactory
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ILog GetCurrentClassLogger()
        {
            return new TraceLog(new StackFrame(1, false).GetMethod().DeclaringType.FullName);
        }

        private class TraceLog : ILog
        {
            private readonly string _name;

            public TraceLog(string name)
            {
                _name = name;
            }

            public void WarnException(string message, Exception exception)
            {
                Trace.TraceWarning("{0}: {1} {2}", _name, message, exception);
            }

            public void ErrorException(string message, Exception exception)
            {
                Trace.TraceError("{0}: {1} {2}", _name, message, exception);
            }
        }
    }
}
