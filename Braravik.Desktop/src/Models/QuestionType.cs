/*
 * Lists four kinds of question: text, number, date and choice.
 */
namespace Braravik.Desktop.Models
{
    public enum QuestionType
    {
        Text,
        Number,
        Date,
        Choice
    }
}
