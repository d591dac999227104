/*
 * Holds standard metadata for one document, namely template id and name, file GUID, user id and
 * timestamp, all as nullable strings, plus a set of older field names including separate Date and
 * Time.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using System;

namespace Braravik.Common.Models
{
    public class DefaultMetaData
    {
        public string? TemplateId { get; set; }
        public string? TemplateName { get; set; }
        public string? FileNameGuid { get; set; }
        public string? UserId { get; set; }
        public string? DateTime { get; set; }

        // Backward compatibility
        public string? Template_Id { get; set; }
        public string? User_Id { get; set; }
        public string? Date { get; set; }
        public string? Time { get; set; }
        public string? FileNameWithoutExt { get; set; }

    }
}
