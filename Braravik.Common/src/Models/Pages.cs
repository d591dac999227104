/*
 * Page selection for rules; each rule interface also carries PageNumbers.
 */
namespace Braravik.Common.Models;

public enum Pages
{
    All,
    First,
    Last,
    Odd,
    Even,
    Specify
}
