/*
 * Holds monthly document statistics with ranked template and user usage lists; the caller fills
 * every count and percentage, and only SuccessRate is derived.
 */
namespace Braravik.Core.Models
{
    public class MonthlyStatModel
    {
        public int TotalDocuments { get; set; }
        public int TotalSuccess { get; set; }
        public int TotalFailed { get; set; }
        public int TotalInProgress { get; set; }
        public int AverageDocsPerDay { get; set; }
        public int SuccessRate
        {
            // Rounds with Math.Round's default to-even rule: 7 of 9 gives 77.78, reported 78; 1 of
            // 8 gives 12.5, reported 12. Zero documents returns 0 instead of dividing.
            get => TotalDocuments == 0 ? 0 : (int)Math.Round((TotalSuccess / (double)TotalDocuments) * 100);
        }
        public List<TemplateUsageStatModel> TopTemplates { get; set; } = new List<TemplateUsageStatModel>();
        public List<UserUsageStatModel> TopUsers { get; set; } = new List<UserUsageStatModel>();
    }

    public class TemplateUsageStatModel
    {
        public string TemplateId { get; set; } = "";
        public int UsageCount { get; set; }
        public int UsagePercentage { get; set; }
    }

    public class UserUsageStatModel
    {
        public int UsageCount { get; set; }
        public int UsagePercentage { get; set; }
        public string UserName { get; set; } = "";
    }
}
