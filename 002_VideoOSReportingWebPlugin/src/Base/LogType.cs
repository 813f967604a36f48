/*
 * Log severity and audit kinds: Success is zero and every other value is a distinct power of two.
 */
namespace VideoOS.Reporting.Web.Plugin.Base
{
    public enum LogType
    {
        Success = 0,
        Error = 1,
        Warning = 2,
        Information = 4,
        AuditSuccess = 8,
        AuditFailure = 16,
        Debug = 32
    }
}
