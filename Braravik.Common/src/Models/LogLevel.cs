namespace Braravik.Common.Models
{
    //
    // Summary:
    //     Specifies the severity of a trace or debug event.
    // Off = 0,
    // Verbose = 1,
    // Debug = 2,
    // Information = 3,
    // Warning = 4,
    // Error = 5,
    // Fatal = 6 

    public enum LogLevel
    {
        /// <summary>
        /// Ordered by severity, so a numeric comparison selects which events to log.
        /// </summary>
        Off,
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal
    }
}
