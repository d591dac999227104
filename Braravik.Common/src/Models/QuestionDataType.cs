/*
 * Value kind a question's answer must be: any, text or number.
 */
namespace Braravik.Common.Models;

public enum QuestionDataType
{
    Any,
    Text,
    Number
}
