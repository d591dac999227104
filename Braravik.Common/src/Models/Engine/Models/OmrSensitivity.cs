using System.ComponentModel;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Represents OMR sensitivity.
    /// </summary>
    public enum OmrSensitivity
    {
        /// <summary>
        /// Low
        /// </summary>
        [Description("Low")]
        Low,

        /// <summary>
        /// Normal
        /// </summary>
        [Description("Normal")]
        Normal,

        /// <summary>
        /// Medium
        /// </summary>
        [Description("Medium")]
        Medium,

        /// <summary>
        /// High
        /// </summary>
        [Description("High")]
        High
    }
}
