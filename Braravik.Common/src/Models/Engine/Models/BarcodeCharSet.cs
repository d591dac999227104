using System.ComponentModel;

namespace Braravik.Common.Models.Engine.Models
{
    // For a list of supported pages see https://dotnetframework.org/default.aspx/4@0/4@0/untmp/DEVDIV_TFS/Dev10/Releases/RTMRel/ndp/fx/src/xsp/System/Text/EncodingWebName@cs/2/EncodingWebName@cs.
    public enum BarcodeCharSet
    {
        /// <summary>
        /// A subset of 'ASCII' (7-bit) character-set.
        /// </summary>
        [Description("ASCII")]
        Ascii = 0,

        /// <summary>
        /// A subset of `ISO-8859-1' character-set.
        /// </summary>
        [Description("ISO-8859-1")]
        Iso88591 = 1,

        /// <summary>
        /// `UTF-8' character-set.
        /// </summary>
        [Description("UTF-8")]
        Utf8 = 2,

        /// <summary>
        /// `UTF-16LE' character-set.
        /// </summary>
        [Description("UTF-16LE")]
        Utf16Le = 3,

        /// <summary>
        /// `UTF-16BE' character-set.
        /// </summary>
        [Description("UTF-16BE")]
        Utf16Be = 4
    }
}
