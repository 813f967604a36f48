// Stand-in for the outside diagnostics logging library: the log interface the callers use.
namespace VideoOS.Diagnostics.Logging
{
    public interface ILog
    {
        void LogInfo(string message);
        void LogWarning(string message);
        void LogError(string message);
        void LogDebug(string message);
        void Flush();
    }
}
