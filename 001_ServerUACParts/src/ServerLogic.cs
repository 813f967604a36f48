/*
 * Starts and stops the Windows service named by the subclass's resources, and both operations are
 * serialized through one shared lock. ServiceController failures arrive as Win32Exception or
 * InvalidOperationException. Unless warnings are suppressed, each failure becomes a formatted
 * message passed to the subclass's PresentInfo, and the method returns false. When warnings are
 * suppressed, the exception is swallowed and the method returns true.
 */
using System;
using System.Globalization;
using System.ServiceProcess;
using System.Threading;

using VideoOS.Common.Integration;

namespace Server.UACParts
{
	/// <summary>
	/// Defines the interactions between the server service and the system tray.
	/// </summary>
	public abstract class ServerLogic
	{
		// Locker for single thread usage - needed here as we could be at risk of reentrancy
		protected object Locker { get; } = new object();

		protected ServerLogic()
		{
		}

		/// <summary>
		/// Returns as soon as Start has been requested; it does not wait for the service to reach
		/// Running.
		/// </summary>
		public bool StartService(bool suppressWarnings)
		{
			lock (Locker)
			{
				try
				{
					using (var serviceController = new ServiceController(OemServerResources.ServiceName))
					{
						serviceController.Start();
					}
				}
				catch (System.ComponentModel.Win32Exception win32Exception)
				{
					if (!suppressWarnings)
					{
						// The inner exception's message, when there is one, is shown instead of
						// the outer message.
						string text = win32Exception.InnerException != null ? win32Exception.InnerException.Message : win32Exception.Message;
						string message = string.Format(CultureInfo.CurrentCulture, TextResources.TrayIconServiceStatusNotStarted, text);

						PresentInfo(true, message, win32Exception);
						return false;
					}
				}
				catch (System.InvalidOperationException exception)
				{
					if (!suppressWarnings)
					{
						string text = exception.InnerException != null ? exception.InnerException.Message : exception.Message;
						string message = string.Format(CultureInfo.CurrentCulture, TextResources.TrayIconServiceStatusNotStarted, text);

						PresentInfo(true, message, exception);
						return false;
					}
				}
				return true;
			}
		}

		public bool StopService(bool suppressWarnings)
		{
			lock (Locker)
			{
				try
				{
					using (var serviceController = new ServiceController(OemServerResources.ServiceName))
					{
						serviceController.Stop();
						// Status is polled once per second, up to 20 times. A slow stop therefore
						// returns true after about 20 seconds even if the service has not yet
						// stopped.
						for (int i = 0; i < 20; i++)
						{
							serviceController.Refresh();
							if (serviceController.Status == ServiceControllerStatus.Stopped)
							{
								break;
							}
							Thread.Sleep(1000);
						}
					}
				}
				catch (System.ComponentModel.Win32Exception win32Exception)
				{
					if (!suppressWarnings)
					{
						string text = win32Exception.InnerException != null ? win32Exception.InnerException.Message : win32Exception.Message;
						string message = string.Format(CultureInfo.CurrentCulture, TextResources.TrayIconServiceStatusNotStopped, text);

						PresentInfo(true, message, win32Exception);
						return false;
					}
				}
				catch (System.InvalidOperationException exception)
				{
					if (!suppressWarnings)
					{
						string text = exception.InnerException != null ? exception.InnerException.Message : exception.Message;
						string message = string.Format(CultureInfo.CurrentCulture, TextResources.TrayIconServiceStatusNotStopped, text);

						PresentInfo(true, message, exception);
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Subclasses supply the service name and decide how warning or information messages are
		/// shown.
		/// </summary>
		protected abstract IServerResources OemServerResources { get; }
		protected abstract void PresentInfo(bool isWarningOrError, string text, Exception ex);
	}
}
