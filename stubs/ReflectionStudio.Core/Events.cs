// Stand-in for ReflectionStudio.Core's tracer and status events: both write to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace ReflectionStudio.Core.Events
{
    public enum StatusEventType { AFFAIRSTART, INFORMATION, COMPLETED }

    public static class Tracer
    {
        public static void Error(string message, Exception ex)
        {
            Trace.TraceError("{0}: {1}", ex.Message, message);
        }
    }

    public class EventDispatcher
    {
        public static readonly EventDispatcher Instance = new EventDispatcher();

        public void RaiseStatus(string message, StatusEventType type)
        {
            Trace.TraceInformation("{0}: {1}", type, message);
        }
    }
}
