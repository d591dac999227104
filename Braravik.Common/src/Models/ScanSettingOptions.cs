/*
 * Declares the scan-option enums behind ScanSetting; each member's Display name is the label
 * ScanSetting.GetDisplayName returns. No member has an explicit number, so each enum's first
 * member is 0 and its default.
 */
using System.ComponentModel.DataAnnotations;

namespace Braravik.Common.Models;
/// <summary>
/// A new ScanSetting therefore starts as Black &amp; White, 100x100 dpi, Auto size, Single side,
/// Text, Portrait and continuous Off.
/// </summary>
public enum ColorMode
{
    [Display(Name = "Black & White")]
    COLOUR_BW,
    [Display(Name = "Grayscale")]
    COLOUR_GRAYSCALE,
    [Display(Name = "Full Color")]
    COLOUR_FULL,
    [Display(Name = "Auto Color")]
    COLOUR_AUTO,
}

/// <summary>
/// Inserting or reordering members shifts their numbers and changes the meaning of any value stored
/// as a number.
/// </summary>
public enum Resolution
{
    [Display(Name = "100x100 dpi")]
    DPI_100,
    [Display(Name = "200x200 dpi")]
    DPI_200,
    [Display(Name = "300x300 dpi")]
    DPI_300,
    [Display(Name = "400x400 dpi")]
    DPI_400,
    [Display(Name = "600x600 dpi")]
    DPI_600,
}

public enum ScanSize
{
    [Display(Name = "Auto")]
    SIZE_AUTO,
    [Display(Name = "A3")]
    SIZE_A3,
    [Display(Name = "A4")]
    SIZE_A4,
    [Display(Name = "A5")]
    SIZE_A5,
    [Display(Name = "B4")]
    SIZE_B4,
    [Display(Name = "B5")]
    SIZE_B5,
    [Display(Name = "Letter")]
    SIZE_LETTER,
    [Display(Name = "Legal")]
    SIZE_LEGAL,
    [Display(Name = "Executive")]
    SIZE_EXECUTIVE,
    [Display(Name = "Folio")]
    SIZE_FOLIO,
}

public enum Sides
{
    [Display(Name = "Single")]
    SIDE_SINGLE,
    /// <summary>
    /// Duplex is labelled "Double", matching the "Single" label above.
    /// </summary>
    [Display(Name = "Double")]
    SIDE_DUPLEX,
}

public enum OriginalType
{
    [Display(Name = "Text")]
    TYPE_TEXT,
    [Display(Name = "Photo")]
    TYPE_PHOTO,
    [Display(Name = "Text / Photo")]
    TYPE_TEXT_PHOTO,
    [Display(Name = "Auto")]
    TYPE_AUTO,
}

public enum Orientation
{
    [Display(Name = "Portrait")]
    ORIENTATION_PORTRAIT,
    [Display(Name = "Landscape")]
    ORIENTATION_LANDSCAPE,
    [Display(Name = "Auto")]
    ORIENTATION_AUTO,
}

public enum ContinuousScanning
{
    [Display(Name = "Off")]
    CONTINUOUS_OFF,
    [Display(Name = "On")]
    CONTINUOUS_ON,
}
