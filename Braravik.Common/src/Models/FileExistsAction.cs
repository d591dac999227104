/*
 * What an upload does when the target file already exists.
 */
namespace Braravik.Common.Models;

public enum FileExistsAction
{
    OverwriteFile,
    AppendToFile,
    AbortOperation
}
