using System;
using VideoOS.Reporting.Web.Plugin.Business.Alarm;

namespace VideoOS.Reporting.Web.Plugin.Alarm
{
    /// <summary>
    /// Class representing parameters for sending a request to generate alarm report.
    /// </summary>
    public class AlarmDataParameters : IEquatable<AlarmDataParameters>
    {
        /// <summary>
        /// Leaves all strings and TimeZone null, so such an instance fails ValidateParameters until
        /// they are set.
        /// </summary>
        public AlarmDataParameters()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmDataParameters"/> class.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="interval">The interval.</param>
        /// <param name="eventServerAddress">The event server address.</param>
        /// <param name="token">The token.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="timeZoneInfo">The time zone address.</param>
        /// <param name="wcfSessionId">The wcf session identifier.</param>
        public AlarmDataParameters(Guid sessionId, string reportType, int interval, string eventServerAddress, string token, string culture, TimeZoneInfo timeZoneInfo, Guid wcfSessionId)
        {
            this.SessionId = sessionId;
            this.ReportType = reportType;
            this.Interval = interval;
            this.EventServerAddress = eventServerAddress;
            this.Token = token;
            this.Culture = culture;
            this.WcfSessionId = wcfSessionId;
            this.TimeZone = timeZoneInfo;
        }

        /// <summary>
        /// Gets or sets the associated event server address.
        /// </summary>
        /// <value>The event server address.</value>
        public string EventServerAddress { get; set; }
        /// <summary>
        /// Gets or sets the culture of the current user.
        /// </summary>
        /// <value>The culture.</value>
        public string Culture { get; set; }
        /// <summary>
        /// Gets or sets the login token.
        /// </summary>
        /// <value>The token.</value>
        public string Token { get; set; }
        /// <summary>
        /// Gets or sets the interval in which to generate the report.
        /// </summary>
        /// <value>The interval.</value>
        public int Interval { get; set; }

        /// <summary>
        /// Gets or sets the session identifier.
        /// </summary>
        /// <value>The session identifier.</value>
        public Guid SessionId { get; set; }
        /// <summary>
        /// Gets or sets the type of report.
        /// </summary>
        /// <value>The type of the report.</value>
        public string ReportType { get; set; }
        /// <summary>
        /// Gets or sets the current user time zone.
        /// </summary>
        /// <value>The time zone.</value>
        public TimeZoneInfo TimeZone { get; set; }
        /// <summary>
        /// Gets or sets the wcf session identifier.
        /// </summary>
        /// <value>The wcf session identifier.</value>
        public System.Guid WcfSessionId { get; set; }

        /// <summary>
        /// Validates the parameters.
        /// </summary>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        public void ValidateParameters()
        {
            // Checks run in this order and stop at the first failure, so only the first missing
            // property is named in the exception.
            if (String.IsNullOrEmpty(EventServerAddress))
            {
                throw new InvalidParameterException("EventServerAddress");
            }

            if (String.IsNullOrEmpty(ReportType))
            {
                throw new InvalidParameterException("ReportType");
            }

            if (String.IsNullOrEmpty(Culture))
            {
                throw new InvalidParameterException("Culture");
            }

            if (String.IsNullOrEmpty(Token))
            {
                throw new InvalidParameterException("Token");
            }

            if (TimeZone == null)
            {
                throw new InvalidParameterException("TimeZone");
            }

            // SessionId and WcfSessionId are Guids, which cannot be null, so there is nothing to
            // reject for them; Guid.Empty passes.
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(AlarmDataParameters other)
        {
            if (other == null)
            {
                return false;
            }

            // Strings compare ordinally and case-sensitively. Equals is called on this instance's
            // values, so this instance must have passed ValidateParameters. A null on this side
            // throws NullReferenceException, while a null on the other side just yields false.
            if (EventServerAddress.Equals(other.EventServerAddress) && Culture.Equals(other.Culture) && Token.Equals(other.Token) && Interval.Equals(other.Interval))
            {
                if (SessionId.Equals(other.SessionId) && ReportType.Equals(other.ReportType) && TimeZone.Equals(other.TimeZone) && WcfSessionId.Equals(other.WcfSessionId))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
