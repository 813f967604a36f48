using System.Linq;
using VideoOS.Reporting.Web.Plugin.Business;

namespace VideoOS.Reporting.Web.Plugin.Live
{
    /// <summary>
    /// Live result is the information requested from system live
    /// Can convert a primitive object to the DataContract object
    /// </summary>
    public class LiveResult : ILiveResult
    {
        /// <summary>
        /// Gets or sets the display unit.
        /// </summary>
        /// <value>The display unit.</value>
        public Unit DisplayUnit
        {
            // Unit.Unknown is set by the providers when no sample was available.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display value.
        /// </summary>
        /// <value>The display value.</value>
        public float DisplayValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the display value in percent.
        /// </summary>
        /// <value>The display value in percent.</value>
        public float ValueInPercent
        {
            // The disk providers cap this at 100; the memory provider does not cap it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [it is an error].
        /// </summary>
        /// <value><c>true</c> if [it is an error]; otherwise, <c>false</c>.</value>
        public bool Error
        {
            // Set when sampling failed; values may still be at their defaults.
            get;
            set;
        }
    }
}
