/*
 * How a zone's content is read: OCR, barcode, OMR or MICR.
 */
namespace Braravik.Common.Models;

public enum ZoneType
{
    Ocr,
    Barcode,
    Omr,
    Micr,
}
