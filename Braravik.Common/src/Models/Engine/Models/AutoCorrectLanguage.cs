/*
 * Lists the languages that can be chosen for autocorrect. Each member has a fixed integer and a
 * System.ComponentModel.Description attribute that holds a readable label. Values run from 0 to 41
 * without gaps, one per member, so each stored number maps back to exactly one member. Code that
 * shows the label has to read the attribute through reflection, because labels such as "English
 * (UK)" cannot be member names.
 */
namespace Braravik.Common.Models.Engine.Models
{
    /// <summary>
    /// Values are explicit, so stored numbers keep their meaning if members are reordered.
    /// </summary>
    public enum AutoCorrectLanguage
    {
        /// <summary>
        /// As the zero value, None is what an unset field or default(AutoCorrectLanguage) holds, so
        /// a missing choice reads as no language.
        /// </summary>
        [System.ComponentModel.Description("None")]
        None = 0,

        /// <summary>
        /// UK and US English are separate values, 1 and 2, so the regional variant is kept when the
        /// number is stored.
        /// </summary>
        [System.ComponentModel.Description("English (UK)")]
        EnglishUk = 1,

        [System.ComponentModel.Description("English (US)")]
        EnglishUs = 2,

        [System.ComponentModel.Description("Spanish")]
        Spanish = 3,

        [System.ComponentModel.Description("Italian")]
        Italian = 4,

        [System.ComponentModel.Description("French")]
        French = 5,

        /// <summary>
        /// The description text differs from the member name here; code that shows descriptions
        /// uses this text.
        /// </summary>
        [System.ComponentModel.Description("Deutch")]
        German = 6,

        [System.ComponentModel.Description("Polish")]
        Polish = 7,

        [System.ComponentModel.Description("Afrikaans")]
        Afrikaans = 8,

        [System.ComponentModel.Description("Czech")]
        Czech = 9,

        [System.ComponentModel.Description("Turkish")]
        Turkish = 10,

        [System.ComponentModel.Description("Arabic")]
        Arabic = 11,

        [System.ComponentModel.Description("Basque")]
        Basque = 12,

        [System.ComponentModel.Description("Belarusian")]
        Belarusian = 13,

        [System.ComponentModel.Description("Bulgarian")]
        Bulgarian = 14,

        [System.ComponentModel.Description("Catalan")]
        Catalan = 15,

        [System.ComponentModel.Description("Croatian")]
        Croatian = 16,

        [System.ComponentModel.Description("Danish")]
        Danish = 17,

        [System.ComponentModel.Description("Dutch")]
        Dutch = 18,

        [System.ComponentModel.Description("Faroese")]
        Faroese = 19,

        [System.ComponentModel.Description("Galician")]
        Galician = 20,

        [System.ComponentModel.Description("Greek")]
        Greek = 21,

        [System.ComponentModel.Description("Hungarian")]
        Hungarian = 22,

        /// <summary>
        /// Description text and member name differ; lookups by description text must use this exact
        /// string.
        /// </summary>
        [System.ComponentModel.Description("Icelandi")]
        Icelandic = 23,

        [System.ComponentModel.Description("Indonesian")]
        Indonesian = 24,

        [System.ComponentModel.Description("Korean")]
        Korean = 25,

        [System.ComponentModel.Description("Latvian")]
        Latvian = 26,

        [System.ComponentModel.Description("Lithuanian")]
        Lithuanian = 27,

        [System.ComponentModel.Description("Macedonian")]
        Macedonian = 28,

        [System.ComponentModel.Description("Malay")]
        Malay = 29,

        [System.ComponentModel.Description("Maltese")]
        Maltese = 30,

        [System.ComponentModel.Description("Norwegian")]
        Norwegian = 31,

        [System.ComponentModel.Description("Portuguese")]
        Portuguese = 32,

        [System.ComponentModel.Description("Romanian")]
        Romanian = 33,

        [System.ComponentModel.Description("Russian")]
        Russian = 34,

        /// <summary>
        /// Serbian is split by script into Latin (35) and Cyrillic (36). These labels contain a
        /// space, so they never match the member names text for text.
        /// </summary>
        [System.ComponentModel.Description("Serbian Latin")]
        SerbianLatin = 35,

        [System.ComponentModel.Description("Serbian Cyrillic")]
        SerbianCyrillic = 36,

        [System.ComponentModel.Description("Slovak")]
        Slovak = 37,

        [System.ComponentModel.Description("Slovenian")]
        Slovenian = 38,

        [System.ComponentModel.Description("Swedish")]
        Swedish = 39,

        [System.ComponentModel.Description("Ukrainian")]
        Ukrainian = 40,

        /// <summary>
        /// The highest value is 41, and a member added after it with 42 keeps the values
        /// contiguous. Casting an int outside 0 to 41 still gives an enum value, but that value
        /// matches no member and has no label.
        /// </summary>
        [System.ComponentModel.Description("Vietnamese")]
        Vietnamese = 41
    }
}
