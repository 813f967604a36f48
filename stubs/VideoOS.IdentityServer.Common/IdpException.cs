// Stand-in for the outside identity server library: a failed request to the identity server.
using System;

namespace VideoOS.IdentityServer.Common.Exceptions
{
    [Serializable]
    public class IdpException : Exception
    {
        public IdpException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        /// <summary>The HTTP status code of the answer.</summary>
        public int StatusCode { get; }
    }
}
