/*
 * Logging settings: whether to write to console and to file, and which LogLevel.
 */
using Braravik.Common.Models;

namespace Braravik.Common.Interfaces
{
    public interface ILoggingConfig
    {
        // Configuration Parameters
        bool EnableConsole { get; set; }
        bool EnableFile { get; set; }
        LogLevel LogLevel { get; set; }
    }
}
