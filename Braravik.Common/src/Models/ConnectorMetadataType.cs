/*
 * Categories of connector metadata values: credentials, URL, booleans, predefined and others.
 */
namespace Braravik.Common.Models;

public enum ConnectorMetadataType
{
    Username,
    Password,
    Url,
    AuthToke,
    Boolean,
    Predefined,
    Others
}
