using System.ComponentModel;

namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Supported OCR languages.
    /// </summary>
    public enum OcrLanguage
    {
        /// <summary>
        /// English.
        /// </summary>
        [Description("English")]
        English = 0,

        /// <summary>
        /// Spanish.
        /// </summary>
        [Description("Spanish")]
        Spanish = 1,

        /// <summary>
        /// Italian.
        /// </summary>
        [Description("Italian")]
        Italian = 2,

        /// <summary>
        /// French.
        /// </summary>
        [Description("French")]
        French = 3,

        /// <summary>
        /// German.
        /// </summary>
        [Description("Deutch")]
        German = 4,

        /// <summary>
        /// Polish.
        /// </summary>
        [Description("Polish")]
        Polish = 5,

        /// <summary>
        /// Afrikaans.
        /// </summary>
        [Description("Afrikaans")]
        Afrikaans = 6,

        /// <summary>
        /// Czech.
        /// </summary>
        [Description("Czech")]
        Czech = 7,

        /// <summary>
        /// Turkish.
        /// </summary>
        [Description("Turkish")]
        Turkish = 8,

        /// <summary>
        /// Chinese.
        /// </summary>
        [Description("Chinese")]
        Chinese = 9,

        /// <summary>
        /// Japanese.
        /// </summary>
        [Description("Japanese")]
        Japanese = 10,

        /// <summary>
        /// Arabic.
        /// </summary>
        [Description("Arabic")]
        Arabic = 11,

        /// <summary>
        /// Albanian.
        /// </summary>
        [Description("Albanian")]
        Albanian = 12,

        /// <summary>
        /// Basque.
        /// </summary>
        [Description("Basque")]
        Basque = 13,

        /// <summary>
        /// Belarusian.
        /// </summary>
        [Description("Belarusian")]
        Belarusian = 14,

        /// <summary>
        /// Bulgarian.
        /// </summary>
        [Description("Bulgarian")]
        Bulgarian = 15,

        /// <summary>
        /// Catalan.
        /// </summary>
        [Description("Catalan")]
        Catalan = 16,

        /// <summary>
        /// Croatian.
        /// </summary>
        [Description("Croatian")]
        Croatian = 17,

        /// <summary>
        /// Danish.
        /// </summary>
        [Description("Danish")]
        Danish = 18,

        /// <summary>
        /// Dutch.
        /// </summary>
        [Description("Dutch")]
        Dutch = 19,

        /// <summary>
        /// Faroese.
        /// </summary>
        [Description("Faroese")]
        Faroese = 20,

        /// <summary>
        /// Finnish.
        /// </summary>
        [Description("Finnish")]
        Finnish = 21,

        /// <summary>
        /// Galician.
        /// </summary>
        [Description("Galician")]
        Galician = 22,

        /// <summary>
        /// Greek.
        /// </summary>
        [Description("Greek")]
        Greek = 23,

        /// <summary>
        /// Hungarian.
        /// </summary>
        [Description("Hungarian")]
        Hungarian = 24,

        /// <summary>
        /// Icelandic.
        /// </summary>
        [Description("Icelandi")]
        Icelandic = 25,

        /// <summary>
        /// Indonesian.
        /// </summary>
        [Description("Indonesian")]
        Indonesian = 26,

        /// <summary>
        /// Korean.
        /// </summary>
        [Description("Korean")]
        Korean = 27,

        /// <summary>
        /// Latvian.
        /// </summary>
        [Description("Latvian")]
        Latvian = 28,

        /// <summary>
        /// Lithuanian.
        /// </summary>
        [Description("Lithuanian")]
        Lithuanian = 29,

        /// <summary>
        /// Macedonian.
        /// </summary>
        [Description("Macedonian")]
        Macedonian = 30,

        /// <summary>
        /// Malay.
        /// </summary>
        [Description("Malay")]
        Malay = 31,

        /// <summary>
        /// Maltese.
        /// </summary>
        [Description("Maltese")]
        Maltese = 32,

        /// <summary>
        /// Norwegian.
        /// </summary>
        [Description("Norwegian")]
        Norwegian = 33,

        /// <summary>
        /// Portuguese.
        /// </summary>
        [Description("Portuguese")]
        Portuguese = 34,

        /// <summary>
        /// Romanian.
        /// </summary>
        [Description("Romanian")]
        Romanian = 35,

        /// <summary>
        /// Russian.
        /// </summary>
        [Description("Russian")]
        Russian = 36,

        /// <summary>
        /// Serbian.
        /// </summary>
        [Description("Serbian")]
        Serbian = 37,

        /// <summary>
        /// Slovak.
        /// </summary>
        [Description("Slovak")]
        Slovak = 38,

        /// <summary>
        /// Slovenian.
        /// </summary>
        [Description("Slovenian")]
        Slovenian = 39,

        /// <summary>
        /// Swedish.
        /// </summary>
        [Description("Swedish")]
        Swedish = 40,

        /// <summary>
        /// Thai.
        /// </summary>
        [Description("Thai")]
        Thai = 41,

        /// <summary>
        /// Ukrainian.
        /// </summary>
        [Description("Ukrainian")]
        Ukrainian = 42,

        /// <summary>
        /// Vietnamese.
        /// </summary>
        [Description("Vietnamese")]
        Vietnamese = 43
    }
}
