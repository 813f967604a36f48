/*
 * Holds a token string with its registration time and lifetime, and reports when more than half
 * the lifetime has passed.
 */
using System;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    public class SecurityToken
    {
        private TimeSpan _expires;
        private DateTime _registrationTime;

        public bool UpdatePending { get; set; }

        public string Token { get; set; }

        public bool IsCloseToExpire
        {
            get
            {
                // Compared with UtcNow, so registration time must be UTC; with a 60-minute
                // lifetime this turns true 30 minutes after registration.
                return DateTime.UtcNow > _registrationTime + _expires - new TimeSpan(_expires.Ticks / 2);
            }
        }

        public SecurityToken(string token, DateTime registrationTime, TimeSpan expires)
        {
            _expires = expires;
            _registrationTime = registrationTime;
            Token = token;
        }
    }
}
