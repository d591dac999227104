/*
 * Input control kinds a workflow question can be shown as.
 */
namespace Braravik.Common.Models;

public enum QuestionType
{
    Edit,
    List,
    EditList,
    Browse,
    Password,
    Date,
    Time,
    Boolean,
    Integer,
    Double,
    BrowseList
}
