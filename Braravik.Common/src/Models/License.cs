/*
 * Models an organisation's license: an overall expiry plus base page allowances, each with its own
 * start and expiry, and add-on allowances with a start only. Every allowance tracks granted and
 * used page counts.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson;
using System;
using System.Collections.Generic;

namespace Braravik.Common.Models
{
    public class AddonLicensePage
    {
        public string? Description { get; set; }
        /// <summary>
        /// The required modifier means every object initialiser must set these page counts and the
        /// start date.
        /// </summary>
        public required int PageNumbers { get; set; }
        public required DateTime StartDate { get; set; }
        public required int UsedPageNumbers { get; set; }
        public string? InvoiceNumber { get; set; }
    }

    public class BaseLicensePage
    {
        public required int PageNumbers { get; set; }
        public required DateTime StartDate { get; set; }
        public required DateTime ExpiryDate { get; set; }
        public required int UsedPageNumbers { get; set; }
        public string? InvoiceNumber { get; set; }
    }

    public class LicenseModel
    {
        /// <summary>
        /// Stored as an ObjectId but exposed as a string, so a non-null value must parse as an
        /// ObjectId.
        /// </summary>
        [BsonId, BsonRepresentation(BsonType.ObjectId)]
        public string? Id { get; set; }
        public string? OrgId { get; set; }
        public string? OrgDomain { get; set; }
        public string? OrgName { get; set; }
        public required DateTime ExpiryDate { get; set; }
        public List<BaseLicensePage> BaseLicensePages { get; set; } = [];
        public List<AddonLicensePage> AddonLicensePages { get; set; } = [];
    }
}
