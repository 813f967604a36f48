// Stand-in for the outside server administration library: the loggers its tasks and helpers take.
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Server.Admin
{
    /// <summary>A named log that writes through LogManager while Enable is set.</summary>
    public class LogComponent : ILog
    {
        private readonly string _name;
        private ILog _log;

        public LogComponent(string name)
        {
            _name = name;
        }

        public bool Enable { get; set; } = true;

        private ILog Log => _log ?? (_log = LogManager.GetLogger(_name));

        public void LogInfo(string message) { if (Enable) Log.LogInfo(message); }
        public void LogWarning(string message) { if (Enable) Log.LogWarning(message); }
        public void LogError(string message) { if (Enable) Log.LogError(message); }
        public void LogDebug(string message) { if (Enable) Log.LogDebug(message); }
        public void Flush() { if (Enable) Log.Flush(); }
    }

    /// <summary>A log that drops everything.</summary>
    public class NullLogger : ILog
    {
        public void LogInfo(string message) { }
        public void LogWarning(string message) { }
        public void LogError(string message) { }
        public void LogDebug(string message) { }
        public void Flush() { }
    }
}
