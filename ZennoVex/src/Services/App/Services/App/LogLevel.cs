/*
 * Log severities for IAppService.WriteLog, declared alphabetically, so their numeric order does
 * not rank severity.
 */
namespace ZennoVex.Services.App.Services.App
{
    public enum LogLevel
    {
        Debug,
        Error,
        Fatal,
        Info,
        Off,
        Trace,
        Warn
    }
}
