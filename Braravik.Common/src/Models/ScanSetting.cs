/*
 * Holds one scan job's options as the enums in ScanSettingOptions and turns any enum value into
 * its display label.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Braravik.Common.Models
{
    public class ScanSetting
    {
        public ColorMode ColorMode { get; set; }
        public Resolution Resolution { get; set; }
        public ScanSize ScanSize { get; set; }
        public Sides Sides { get; set; }
        public OriginalType OriginalType { get; set; }
        public Orientation Orientation { get; set; }
        public ContinuousScanning ContinuousScanning { get; set; }

        public static string GetDisplayName(Enum enumValue)
        {
            // Uses the DisplayAttribute name if present, else the member name, so
            // Resolution.DPI_300 gives "300x300 dpi"; an undefined value such as (Resolution)9 has
            // no member, and First throws.
            var member = enumValue.GetType().GetMember(enumValue.ToString()).First();
            var displayAttribute = member.GetCustomAttribute<DisplayAttribute>();
            return displayAttribute?.Name ?? enumValue.ToString();
        }
    }
}
