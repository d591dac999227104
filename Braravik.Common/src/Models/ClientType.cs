/*
 * Kinds of client a registered client record can declare.
 */
namespace Braravik.Common.Models;

public enum ClientType
{
    Kyocera,
    Browse,
    Brother,
    TA,
    UTAX,
    Ricoh
}
