using System;

namespace LanvoDor.ApiUtils.Client.Exceptions
{
    /// <summary>
    /// Thrown on a non-success status: the raw response body is the Message, next to the status
    /// code.
    /// </summary>
    public class ApiCallException : Exception
    {
        public ApiCallException(string content, int statusCode) : base(content)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
