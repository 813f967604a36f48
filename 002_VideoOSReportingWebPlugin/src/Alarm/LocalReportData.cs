using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common.Intercommunication;

namespace VideoOS.Reporting.Web.Plugin.Alarm
{
    /// <summary>
    /// Wraps one event server report together with its request parameters. It indexes datetime
    /// results by id, and double results by step size and then id. No member changes this state
    /// after construction.
    /// </summary>
    internal class LocalReportData
    {
        private IntercommunicationReport _report;

        /// <summary>
        /// Holds all datetime results indexed by report id
        /// </summary>
        private Dictionary<Guid, IntercommunicationReportDateTimeResult> _reportDateTimeResults;

        /// <summary>
        /// Holds all double results indexable by step size followed with id
        /// </summary>
        private Dictionary<int, Dictionary<Guid, IntercommunicationReportDoubleResult>> _reportDoubleResults;

        /// <summary>
        /// Holds the input parameters for the local report.
        /// </summary>
        private AlarmDataParameters _parameters = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalReportData"/> class.
        /// </summary>
        /// <param name="report"></param>
        public LocalReportData(IntercommunicationReport report, AlarmDataParameters parameters)
        {
            _report = report;
            _reportDateTimeResults = new Dictionary<Guid, IntercommunicationReportDateTimeResult>();
            _reportDoubleResults = new Dictionary<int, Dictionary<Guid, IntercommunicationReportDoubleResult>>();

            if (report != null)
            {
                if (report.DateTimeResults != null)
                {
                    // ToDictionary throws ArgumentException when two datetime results share an id.
                    _reportDateTimeResults = new List<IntercommunicationReportDateTimeResult>(report.DateTimeResults).ToDictionary(x => x.Id, x => x);
                }

                if (report.DoubleResults != null)
                {
                    // A later result with the same step size and id replaces the earlier one.
                    // Example: results (60, A), (1, A), (60, A) leave two entries, and step 60
                    // holds the last A.
                    foreach (IntercommunicationReportDoubleResult result in _report.DoubleResults)
                    {
                        if (_reportDoubleResults.TryGetValue(result.StepSize, out Dictionary<Guid, IntercommunicationReportDoubleResult> dict))
                        {
                            dict[result.Id] = result;
                        }
                        else
                        {
                            dict = new Dictionary<Guid, IntercommunicationReportDoubleResult>();
                            dict.Add(result.Id, result);
                            _reportDoubleResults.Add(result.StepSize, dict);
                        }
                    }
                }
            }

            // Kept so GenerateReport can tell whether a new request matches the cached one.
            _parameters = parameters;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public AlarmDataParameters Parameters
        {
            get
            {
                return _parameters;
            }
        }

        /// <summary>
        /// Get all time results
        /// </summary>
        /// <returns></returns>
        public IntercommunicationReportDateTimeResult[] DateTimeResults()
        {
            // Returns a new array on each call, in report order. Empty when the report has no
            // datetime results.
            List<IntercommunicationReportDateTimeResult> results = new List<IntercommunicationReportDateTimeResult>();
            if (_report != null && _report.DateTimeResults != null)
            {
                results.AddRange(_report.DateTimeResults);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Auxililary method to get the time result corresponding to the specified report id.
        /// </summary>
        /// <param name="id">The id of the report.</param>
        /// <returns>The time result corresponding to the specified report id.</returns>
        public IntercommunicationReportDateTimeResult DateTimeResult(Guid id)
        {
            IntercommunicationReportDateTimeResult result = null;
            _reportDateTimeResults.TryGetValue(id, out result);
            return result;
        }

        /// <summary>
        /// Get all double results
        /// </summary>
        /// <returns></returns>
        public IntercommunicationReportDoubleResult[] DoubleResults()
        {
            // Reads the raw report rather than the index. It returns every double result in server
            // order, including ones that a later duplicate replaced in the index. Empty when the
            // report has none.
            List<IntercommunicationReportDoubleResult> results = new List<IntercommunicationReportDoubleResult>();
            if (_report != null && _report.DoubleResults != null)
            {
                results.AddRange(_report.DoubleResults);
            }
            return results.ToArray();
        }

        /// <summary>
        /// Auxililary method to get the double result corresponding to the specified report id.
        /// </summary>
        /// <param name="id">The id of the report.</param>
        /// <param name="stepSize">The time interval used in the report (such as 1 minute, 5 minutes, 10 minutes, ...)</param>
        /// <returns>The count corresponding to the specified report id.</returns>
        public IntercommunicationReportDoubleResult DoubleResult(Guid id, int stepSize)
        {
            Dictionary<Guid, IntercommunicationReportDoubleResult> dict = null;
            IntercommunicationReportDoubleResult result = null;
            // Null when the step size or the id is unknown; callers turn that into
            // InvalidParameterException.
            if (_reportDoubleResults.TryGetValue(stepSize, out dict))
            {
                dict.TryGetValue(id, out result);
            }

            return result;
        }

        /// <summary>
        /// Retrieves all report servers.
        /// </summary>
        /// <returns>An array of all report servers.</returns>
        public IntercommunicationReportServer[] Servers()
        {
            List<IntercommunicationReportServer> results = new List<IntercommunicationReportServer>();
            if (_report != null && _report.Servers != null)
            {
                results.AddRange(_report.Servers);
            }
            return results.ToArray();
        }
    }
}
