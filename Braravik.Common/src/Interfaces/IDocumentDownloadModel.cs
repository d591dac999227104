/*
 * Describes one downloadable document: file name, user and level, template name and timestamp.
 */
namespace Braravik.Common.Interfaces
{
    public interface IDocumentDownloadModel
    {
        string FileName { get; set; }
        string UserLevel { get; set; }
        string UserName { get; set; }
        string TemplateName { get; set; }
        DateTime DateTime { get; set; }
    }
}
