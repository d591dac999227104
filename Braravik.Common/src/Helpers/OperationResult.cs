/*
 * Wraps an operation's outcome as a success flag, message, optional payload and HTTP status code,
 * giving callers one shape for both success and failure. SuccessResult builds the success case;
 * FailureResult builds failures, and the preset helpers are one-line calls to it with a fixed
 * status and default message.
 */
using System.Net;

namespace Braravik.Common.Helpers
{
    public class OperationResult<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; } = string.Empty;
        public T? Data { get; set; }
        public HttpStatusCode StatusCode { get; set; }  // optional but useful

        // Success helper
        public static OperationResult<T> SuccessResult(string message = "Success", T? data = default, HttpStatusCode statusCode = HttpStatusCode.OK)
        {
            // With no arguments this yields message "Success", status 200 and Data default(T), so
            // a success need not carry a payload.
            return new OperationResult<T>
            {
                Success = true,
                Message = message,
                Data = data,
                StatusCode = statusCode
            };
        }

        // Failure helper
        public static OperationResult<T> FailureResult(string message, HttpStatusCode statusCode = HttpStatusCode.BadRequest)
        {
            // Data is always default(T) here, so a failure never carries a payload; status falls
            // back to 400 when omitted.
            return new OperationResult<T>
            {
                Success = false,
                Message = message,
                Data = default,
                StatusCode = statusCode
            };
        }

        // Preset helpers for common cases
        public static OperationResult<T> NotFound(string message = "Not found") => FailureResult(message, HttpStatusCode.NotFound);
        /// <summary>
        /// Example: NotFound() gives Success false, Message "Not found" and status 404.
        /// </summary>
        public static OperationResult<T> Unauthorized(string message = "Unauthorized") => FailureResult(message, HttpStatusCode.Unauthorized);
        public static OperationResult<T> Forbidden(string message = "Forbidden") => FailureResult(message, HttpStatusCode.Forbidden);
        public static OperationResult<T> Conflict(string message = "Conflict") => FailureResult(message, HttpStatusCode.Conflict);
        public static OperationResult<T> InternalError(string message = "Internal server error") => FailureResult(message, HttpStatusCode.InternalServerError);
        public static OperationResult<T> Unprocessable(string message = "Unprocessable Entity") => FailureResult(message, HttpStatusCode.UnprocessableEntity);
    }
}
