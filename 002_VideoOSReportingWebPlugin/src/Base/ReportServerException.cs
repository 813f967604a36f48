using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security.Permissions;

namespace VideoOS.Reporting.Web.Plugin.Base
{
    /// <summary>
    /// Exception thrown when the Report Server encounters a known error or problem in normal execution. The Message 
    /// property will return any error codes or descriptions that were consumed by the object. 
    /// <para>Use the GetBaseException() method to retrieve the original error thrown by internal methods.</para>
    /// </summary>
    [Serializable]
    public class ReportServerException : Exception
    {
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ReportServerException"/> is logged.
        /// </summary>
        /// <value><c>true</c> if logged; otherwise, <c>false</c>.</value>
        public bool Logged { get; set; }

        /// <summary>
        /// The list of errors causing this exception.
        /// </summary>
        public List<ErrorItem> Errors = new List<ErrorItem>();

        /// <summary>
        /// Constructs a new exception with null as its message string.
        /// </summary>
        public ReportServerException() : base() { }

        /// <summary>
        /// Constructs a new exception with the given message.
        /// </summary>
        /// <param name="message">The message.</param>
        public ReportServerException(string message) : base(message) { }

        /// <summary>
        /// Constructs a new exception with the given errorCode and null System.Exception inner exception reference.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        public ReportServerException(int errorCode)
        {
            // No message is passed, so base.Message falls back to the framework's default text.
            // For errorCode 5, Message reads "Exception of type '...' was thrown.; Report Server
            // error number: 5".
            Errors.Add(new ErrorItem(errorCode, null));
        }

        /// <summary>
        /// Constructs a new exception with the given errorCode and message.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="message">The message.</param>
        public ReportServerException(int errorCode, string message) : base(message)
        {
            Errors.Add(new ErrorItem(errorCode, null));
        }

        /// <summary>
        /// Constructs a new exception with the given errorCode and message and inner exception.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public ReportServerException(int errorCode, string message, Exception innerException) : base(message, innerException)
        {
            Errors.Add(new ErrorItem(errorCode, null));
        }
        /// <summary>
        /// Constructs a new exception with the given message, error list and inner exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="errors">The error list.</param>
        /// <param name="innerException">The inner exception.</param>
        public ReportServerException(string message, List<ErrorItem> errors, Exception innerException) : base(message, innerException)
        {
            // Replaces the default list. Message and Logger.Log read Errors.Count, so errors must
            // not be null.
            Errors = errors;
        }

        /// <summary>
        /// Provides a "friendly" exception message that contains the error codes and optional text.
        /// </summary>
        /// <value>The exception's message.</value>
        public override string Message
        {
            get
            {
                string errorMsg = null;

                // This code builds "friendly" extended error information
                if (this.Errors.Count > 0)
                {
                    // Only the first error is shown. Invariant culture keeps the number free of
                    // culture-specific formatting.
                    errorMsg = "Report Server error number: " + this.Errors[0].ErrorNumber.ToString(CultureInfo.InvariantCulture);
                    if (!string.IsNullOrEmpty(this.Errors[0].ErrorDescription))
                    {
                        errorMsg += " [" + this.Errors[0].ErrorDescription + "]";
                    }
                }

                // Example: message "Load failed" with error 42 described as "Timeout" gives "Load
                // failed; Report Server error number: 42 [Timeout]". base.Message falls back to
                // default text when no message was given, so this branch is reached only for an
                // empty message. It returns null when there are also no errors.
                if (string.IsNullOrEmpty(base.Message))
                {
                    return errorMsg;
                }
                else if (errorMsg == null)
                {
                    return base.Message;
                }
                else
                {
                    return base.Message + "; " + errorMsg;
                }
            }
        }
    }

    /// <summary>
    /// Holds a single error code and (optional) corresponding description to a
    /// <see cref="ReportServerException"/>
    /// </summary>
    public class ErrorItem
    {
        public int ErrorNumber { get; set; }
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorItem"/> class.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <param name="errorDescription">The error description.</param>
        public ErrorItem(int errorNumber, string errorDescription)
        { 
            ErrorNumber = errorNumber;
            ErrorDescription = errorDescription;
        }
    }
}
