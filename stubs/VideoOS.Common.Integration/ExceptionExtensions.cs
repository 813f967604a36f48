// Stand-in for the outside OEM/integration library's exception helper.
using System;

namespace VideoOS.Common.Integration
{
    public static class ExceptionExtensions
    {
        /// <summary>Gives the exception back so that "throw e.PrepareForRethrow()" rethrows it as it is.</summary>
        public static Exception PrepareForRethrow(this Exception exception)
        {
            return exception;
        }
    }
}
