/*
 * Colour labels for tagging workflows, connections and picklists.
 */
namespace Braravik.Common.Models;

public enum ColorTags
{
    Red,
    Green,
    Blue,
    Yellow,
    Black,
    White
}
