/*
 * Wraps the generated RecorderStatusService2 SOAP client behind IRecorderStatusService2, aims it
 * at the recorder web server's status endpoint, and forwards each call unchanged. Abort and
 * Dispose reach the wrapped client.
 */
using System;
using System.Globalization;
using VideoOS.RecorderWebservice.Shared.Status2;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    internal class RecorderStatusServiceProxy : IRecorderStatusService2, IDisposable
    {
        public RecorderStatusServiceProxy(string webServerUrl)
        {
            _recorderStatusSvcProxy = new RecorderStatusService2();
            // Trailing slashes are removed so the path joins with a single slash: a base of X/ or
            // X// becomes X/RecorderStatusService/RecorderStatusService2.asmx. A null URL throws
            // NullReferenceException here.
            webServerUrl = webServerUrl.TrimEnd('/');
            _recorderStatusSvcProxy.Url = string.Format(CultureInfo.InvariantCulture, "{0}/RecorderStatusService/RecorderStatusService2.asmx", webServerUrl);
        }

        public VideoOS.RecorderWebservice.Shared.Status2.Status GetCurrentDeviceStatus(System.String token, System.Guid[] deviceIds)
        {
            return _recorderStatusSvcProxy.GetCurrentDeviceStatus(token, deviceIds);
        }

        public VideoOS.RecorderWebservice.Shared.Status2.AttachAndConnectionState GetRecorderStatus(System.String token)
        {
            return _recorderStatusSvcProxy.GetRecorderStatus(token);
        }

        public VideoOS.RecorderWebservice.Shared.Status2.VideoDeviceStatistics[] GetVideoDeviceStatistics(System.String token, System.Guid[] deviceIds)
        {
            return _recorderStatusSvcProxy.GetVideoDeviceStatistics(token, deviceIds);
        }

        public void Abort()
        {
            _recorderStatusSvcProxy.Abort();
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            // The flag keeps a second Dispose from disposing the wrapped client again.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_recorderStatusSvcProxy != null)
                    {
                        _recorderStatusSvcProxy.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support

        private RecorderStatusService2 _recorderStatusSvcProxy;

        private bool disposedValue = false;
    }
}
