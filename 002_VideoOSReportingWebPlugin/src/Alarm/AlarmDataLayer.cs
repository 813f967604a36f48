using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Management.Common.Intercommunication;
using VideoOS.Reporting.Web.Plugin.Business.Alarm;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.Alarm
{
    /// <summary>
    /// Serves alarm report views from a per-session cache. Each Get method makes sure a report for
    /// the given parameters is cached, fetching it from the event server when needed, and then
    /// converts the cached report into view data. All cache access goes through
    /// _lastReportDataLock.
    /// </summary>
    public class AlarmDataLayer
    {
        /// <summary>
        /// Holds at most one report per session, keyed by SessionId. An entry is removed only when
        /// a request with different parameters arrives for the same session, or by
        /// ClearReportCache, so entries for ended sessions stay until cleared.
        /// </summary>
        private static Dictionary<Guid, LocalReportData> _lastReportData = new Dictionary<Guid, LocalReportData>();


        /// <summary>
        /// This object is locked during the generate and get part of the request. Generate and get must be single-use reports that are fetched after they are generated.
        /// </summary>
        private static object _lastReportDataLock = new object();

        private static IntercommunicationReportRequest GenerateReportRequest(AlarmDataParameters parameters)
        {
            // Summary results are looked up by step size, and GetSummaryData uses its interval in
            // minutes as that key. It can therefore match only step sizes the server returns for
            // this request; asking for 5 when none is returned throws InvalidParameterException.
            IntercommunicationReportRequest transferRequest = new IntercommunicationReportRequest()
            {
                ReportType = parameters.ReportType,
                Interval = parameters.Interval,
                Data = "<stepSizes><stepSize>1</stepSize><stepSize>60</stepSize><stepSize>1440</stepSize></stepSizes>"
            };

            return transferRequest;
        }

        /// <summary>
        /// Generate report based on the <paramref name="alarmDataParameters">parameters</paramref>.
        /// </summary>
        /// <param name="alarmDataParameters">The parameters.</param>
        /// <param name="agent">The agent.</param>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        /// <exception cref="CommunicationException">System.ServiceModel.CommunicationException</exception>
        /// <exception cref="UnauthorizedAccessException">System.UnauthorizedAccessException</exception>
        /// <exception cref="InvalidTimeoutException"></exception>
        /// <exception cref="InvalidTokenException"></exception>
        /// <exception cref="UnknownErrorException"></exception>
        private static void GenerateReport(AlarmDataParameters alarmDataParameters, IIntercommunicationCommandAgent agent)
        {
            // Every failure leaves this method as one of the documented exception types. WCF
            // faults are mapped by reason, InvalidParameterException passes through unchanged, and
            // anything else becomes UnknownErrorException.
            try
            {
                if (alarmDataParameters == null)
                {
                    throw new InvalidParameterException("alarmDataParameters");
                }

                // Invalid parameters are rejected before the cache is touched, so they never evict
                // the session's current report.
                alarmDataParameters.ValidateParameters();

                IntercommunicationReportRequest request;
                IntercommunicationReport result;

                lock (_lastReportDataLock)
                {
                    // Identical parameters reuse the cached report without a server call.
                    // Different parameters remove the old entry before fetching. If the fetch then
                    // fails or returns null, the session has no report, and GetReport throws
                    // instead of serving data for the old parameters.
                    if (_lastReportData.TryGetValue(alarmDataParameters.SessionId, out LocalReportData lastReportData))
                    {
                        // Equals compares every field, including the token and WcfSessionId, so a
                        // new login token or WCF session forces a fresh report.
                        if (lastReportData.Parameters.Equals(alarmDataParameters))
                        {
                            return;
                        }

                        _lastReportData.Remove(alarmDataParameters.SessionId);
                    }
                }

                request = GenerateReportRequest(alarmDataParameters);

                // When reached through GetReport the lock is still held during this remote call,
                // so report generation for all sessions runs one at a time.
                result = agent.GenerateReport(alarmDataParameters.EventServerAddress, alarmDataParameters.Token, alarmDataParameters.Culture, alarmDataParameters.TimeZone,
                    alarmDataParameters.WcfSessionId, request);

                // A null result stores nothing, and GetReport then throws
                // UnknownErrorException("Report was not generated").
                if (result != null)
                {
                    lock (_lastReportDataLock)
                    {
                        // Building LocalReportData indexes the results and throws on duplicate
                        // datetime result ids. That failure surfaces as UnknownErrorException
                        // through the catch-all below.
                        LocalReportData localReportData = new LocalReportData(result, alarmDataParameters);

                        _lastReportData[alarmDataParameters.SessionId] = localReportData;
                    }
                }
            }
            catch (EndpointNotFoundException)
            {
                // EndpointNotFoundException means the event server could not be reached. It is
                // rethrown as a bare CommunicationException, so the endpoint details are dropped.
                // Other CommunicationExceptions fall through to the catch-all and become
                // UnknownErrorException.
                throw new CommunicationException();
            }
            catch (FaultException<IntercommunicationServiceFault> ex)
            {
                switch (ex.Detail.ErrorReason)
                {
                    case IntercommunicationFaultType.AccessDenied:
                        throw new UnauthorizedAccessException();
                    case IntercommunicationFaultType.InvalidTimeout:
                        throw new InvalidTimeoutException();
                    case IntercommunicationFaultType.InvalidToken:
                        throw new InvalidTokenException();

                    // Unknown and any reason not listed above map to UnknownErrorException.
                    case IntercommunicationFaultType.Unknown:
                    default:
                        throw new UnknownErrorException();
                }
            }
            catch (InvalidParameterException)
            {
                // Must stay ahead of the catch-all, which would otherwise replace validation
                // errors with UnknownErrorException.
                throw;
            }
            catch (Exception)
            {
                throw new UnknownErrorException();
            }
        }

        /// <summary>
        /// Clears the report cache associated with the <paramref name="sessionId"/>
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        public static void ClearReportCache(Guid sessionId)
        {
            // A session without a cached report is ignored. The next Get call for the session
            // fetches a new report, even with unchanged parameters.
            lock (_lastReportDataLock)
            {
                if (_lastReportData.ContainsKey(sessionId))
                {
                    _lastReportData.Remove(sessionId);
                }
            }
        }

        /// <summary>
        /// Gets any available <see cref="ServerData"/>s in the last report corresponding to the given dimensions and timeInterval.
        /// </summary>
        /// <param name="alarmDataParameters">The parameters.</param>
        /// <param name="agent">The agent.</param>
        /// <returns>A list of ServerDatas representing servers that has sent a report on the sendt attributes.</returns>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        /// <exception cref="CommunicationException">System.ServiceModel.CommunicationException</exception>
        /// <exception cref="UnauthorizedAccessException">System.UnauthorizedAccessException</exception>
        /// <exception cref="InvalidTimeoutException"></exception>
        /// <exception cref="InvalidTokenException"></exception>
        /// <exception cref="UnknownErrorException"></exception>
        public static List<ServerData> GetServers(AlarmDataParameters alarmDataParameters, IIntercommunicationCommandAgent agent)
        {
            // The lock spans both fetching and converting. Monitor locks are reentrant, so the
            // nested locks taken by the same thread in GetReport and GenerateReport do not block.
            lock (_lastReportDataLock)
            {
                LocalReportData lastReportData = GetReport(alarmDataParameters, agent);
                return ConvertToServerData(lastReportData);
            }
        }

        /// <summary>
        /// Gets the latest available <see cref="AlarmSubReport"/> with id and name corresponding to the given dimensions and timeInterval.
        /// </summary>
        /// <param name="alarmDataParameters">The parameters.</param>
        /// <param name="agent">The agent.</param>
        /// <returns>A list of AlarmSubReports representing a report that has been generated on the sendt attributes.</returns>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        /// <exception cref="CommunicationException">System.ServiceModel.CommunicationException</exception>
        /// <exception cref="UnauthorizedAccessException">System.UnauthorizedAccessException</exception>
        /// <exception cref="InvalidTimeoutException"></exception>
        /// <exception cref="InvalidTokenException"></exception>
        /// <exception cref="UnknownErrorException"></exception>
        public static List<AlarmSubReport> GetAlarmSubReports(AlarmDataParameters alarmDataParameters, IIntercommunicationCommandAgent agent)
        {
            lock (_lastReportDataLock)
            {
                LocalReportData lastReportData = GetReport(alarmDataParameters, agent);
                return ConvertToSubReports(lastReportData);
            }
        }

        /// <summary>
        /// Gets the latest available <see cref="HistoryData"/> with time resolution corresponding to the given dimensions and timeInterval.
        /// </summary>
        /// <param name="reportId">The report id.</param>
        /// <param name="alarmDataParameters">The parameters.</param>
        /// <param name="agent">The agent.</param>
        /// <returns>A list of HistoryData representing the result if a report has been generated on the sendt attributes.</returns>
        /// <exception cref="InvalidParameterException">Unknown reportId for datetime results</exception>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        /// <exception cref="CommunicationException">System.ServiceModel.CommunicationException</exception>
        /// <exception cref="UnauthorizedAccessException">System.UnauthorizedAccessException</exception>
        /// <exception cref="InvalidTimeoutException"></exception>
        /// <exception cref="InvalidTokenException"></exception>
        /// <exception cref="UnknownErrorException"></exception>
        public static List<HistoryData> GetHistoryData(Guid reportId, AlarmDataParameters alarmDataParameters, IIntercommunicationCommandAgent agent)
        {
            lock (_lastReportDataLock)
            {
                LocalReportData lastReportData = GetReport(alarmDataParameters, agent);
                // reportId must name a datetime result in this report; otherwise
                // InvalidParameterException is thrown.
                return ConvertToHistoryData(lastReportData, reportId);
            }
        }

        /// <summary>
        /// Gets the latest available <see cref="SummaryData"/> corresponding to the given summaryInterval.
        /// </summary>
        /// <param name="reportId">The report id.</param>
        /// <param name="SummaryIntervalInMinutes">The summary interval in minutes.</param>
        /// <param name="alarmDataParameters">The parameters.</param>
        /// <param name="agent">The agent.</param>
        /// <returns>A list of SummaryData representing the result if a report has been generated on the sendt attributes.</returns>
        /// <exception cref="InvalidParameterException">Unknown reportId for summary results</exception>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        /// <exception cref="CommunicationException">System.ServiceModel.CommunicationException</exception>
        /// <exception cref="UnauthorizedAccessException">System.UnauthorizedAccessException</exception>
        /// <exception cref="InvalidTimeoutException"></exception>
        /// <exception cref="InvalidTokenException"></exception>
        /// <exception cref="UnknownErrorException"></exception>
        public static List<SummaryData> GetSummaryData(Guid reportId, int SummaryIntervalInMinutes, AlarmDataParameters alarmDataParameters, IIntercommunicationCommandAgent agent)
        {
            lock (_lastReportDataLock)
            {
                LocalReportData lastReportData = GetReport(alarmDataParameters, agent);
                // Both reportId and the interval must match. For example, a result stored with
                // StepSize 60 is found only when SummaryIntervalInMinutes is 60.
                return ConvertToSummaryData(lastReportData, reportId, SummaryIntervalInMinutes);
            }
        }

        /// <summary>
        /// Gets the report.
        /// </summary>
        /// <param name="alarmDataParameters">The parameters.</param>
        /// <param name="agent">The agent.</param>
        /// <returns>The cached report data of the session.</returns>
        /// <exception cref="InvalidParameterException">Parameter '{0}' is not allowed to be null or empty. .FormatString(propertyName)</exception>
        /// <exception cref="CommunicationException">System.ServiceModel.CommunicationException</exception>
        /// <exception cref="UnauthorizedAccessException">System.UnauthorizedAccessException</exception>
        /// <exception cref="InvalidTimeoutException"></exception>
        /// <exception cref="InvalidTokenException"></exception>
        /// <exception cref="UnknownErrorException"></exception>
        private static LocalReportData GetReport(AlarmDataParameters alarmDataParameters, IIntercommunicationCommandAgent agent)
        {
            // Ensures a report for these parameters is cached, then returns it. Throws when
            // generation left no report for the session.
            lock (_lastReportDataLock)
            {
                GenerateReport(alarmDataParameters, agent);

                if (_lastReportData.TryGetValue(alarmDataParameters.SessionId, out LocalReportData lastReportData))
                {
                    return lastReportData;
                }
                else
                {
                    throw new UnknownErrorException("Report was not generated");
                }
            }
        }

        /// <summary>
        /// Converts to server data.
        /// </summary>
        /// <param name="tempReport">The temp report.</param>
        /// <returns>A list of ServerDatas.</returns>
        private static List<ServerData> ConvertToServerData(LocalReportData tempReport)
        {
            List<ServerData> servers = new List<ServerData>();
            foreach (IntercommunicationReportServer reportServer in tempReport.Servers())
            {
                servers.Add(new ServerData() { Name = reportServer.Name, Included = reportServer.Included, StateField = reportServer.State });
            }

            return servers;
        }

        /// <summary>
        /// Converts to summary data.
        /// </summary>
        /// <param name="tempReport">The temp report.</param>
        /// <param name="reportId">The report identifier.</param>
        /// <param name="summaryIntervalInMinutes">The summary interval in minutes.</param>
        /// <returns>List of AlarmSummaryData containing the latest available result</returns>
        /// <exception cref="InvalidParameterException">Unknown reportId for summary results</exception>
        private static List<SummaryData> ConvertToSummaryData(LocalReportData tempReport, Guid reportId, int summaryIntervalInMinutes)
        {
            // Looks up by step size first, then by id. Null when either is absent.
            IntercommunicationReportDoubleResult result = tempReport.DoubleResult(reportId, summaryIntervalInMinutes);

            if (result == null)
            {
                throw new InvalidParameterException("Unknown reportId for summary results");
            }

            List<SummaryData> data = new List<SummaryData>(result.Data.Length);

            for (int i = 0; i < result.Data.Length; i++)
            {
                data.Add(new SummaryData()
                {
                    SummaryStep = result.Data[i].Key,
                    Value = result.Data[i].Value
                });
            }

            return data;
        }

        /// <summary>
        /// Converts to history data.
        /// </summary>
        /// <param name="reportData">The report data.</param>
        /// <param name="reportId">The report identifier.</param>
        /// <returns>List of AlarmHistoryData containing the latest available result</returns>
        /// <exception cref="InvalidParameterException">Unknown reportId for datetime results</exception>
        private static List<HistoryData> ConvertToHistoryData(LocalReportData reportData, Guid reportId)
        {
            IntercommunicationReportDateTimeResult result = reportData.DateTimeResult(reportId);

            if (result == null)
            {
                throw new InvalidParameterException("Unknown reportId for datetime results");
            }

            List<HistoryData> data = new List<HistoryData>(result.Data.Length);

            for (int i = 0; i < result.Data.Length; i++)
            {
                data.Add(new HistoryData()
                {
                    Time = result.Data[i].Key,
                    Value = result.Data[i].Value
                });
            }

            return data;
        }

        /// <summary>
        /// Lists every result once, by id. Datetime results come first. A double result is added
        /// only if its id is not yet listed, so an id present in both keeps the datetime name, and
        /// an id returned at several step sizes appears once. Example: datetime ids {A} and double
        /// ids {A, B at step 1, B at step 60} give A, B.
        /// </summary>
        private static List<AlarmSubReport> ConvertToSubReports(LocalReportData reportData)
        {
            List<AlarmSubReport> subReports = new List<AlarmSubReport>();

            IntercommunicationReportDateTimeResult[] dateResults = reportData.DateTimeResults();
            if (dateResults.Length > 0)
            {
                for (int i = 0; i < dateResults.Length; i++)
                {
                    subReports.Add(new AlarmSubReport()
                    {
                        Name = dateResults[i].Name,
                        ReportId = dateResults[i].Id
                    });
                }
            }

            IntercommunicationReportDoubleResult[] doubleResults = reportData.DoubleResults();

            if (doubleResults.Length > 0)
            {
                for (int i = 0; i < doubleResults.Length; i++)
                {
                    // Any scans the list built so far, including double results added earlier in
                    // this loop.
                    if (!subReports.Any(item => item.ReportId == doubleResults[i].Id))
                    {
                        subReports.Add(new AlarmSubReport()
                        {
                            Name = doubleResults[i].Name,
                            ReportId = doubleResults[i].Id
                        });
                    }
                }
            }

            return subReports;
        }
    }
}
