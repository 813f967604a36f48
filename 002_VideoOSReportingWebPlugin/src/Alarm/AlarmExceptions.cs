using System;

namespace VideoOS.Reporting.Web.Plugin.Alarm
{
    /// <summary>
    /// A parameter of an alarm report or security request is null or empty.
    /// </summary>
    [Serializable]
    public class InvalidParameterException : Exception
    {
        public InvalidParameterException(string parameterName)
            : base(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Parameter '{0}' is not allowed to be null or empty.", parameterName))
        {
        }
    }

    /// <summary>
    /// The event server timed out while generating the report.
    /// </summary>
    [Serializable]
    public class InvalidTimeoutException : Exception
    {
    }

    /// <summary>
    /// The event server did not accept the login token.
    /// </summary>
    [Serializable]
    public class InvalidTokenException : Exception
    {
    }

    /// <summary>
    /// The event server failed for another reason, or no report was generated.
    /// </summary>
    [Serializable]
    public class UnknownErrorException : Exception
    {
        public UnknownErrorException()
        {
        }

        public UnknownErrorException(string message)
            : base(message)
        {
        }
    }
}
