/*
 * Static helpers that resolve configuration file paths. One finds the service config, preferring a
 * copy in a development tree under a Corporate folder. Two others build the Web.config paths of
 * the ManagementServer and Reporting applications under the configured IIS site.
 */
using System;
using System.IO;
using System.Reflection;

using VideoOS.Common.Integration;
using VideoOS.Server.Admin.Utilities;

namespace Server.UACParts
{
	public static class ServerTrayUtility
	{
		/// <summary>
		/// Resolve the service config path, supporting development environments.
		/// </summary>
		public static string ResolveConfigFilePath()
		{
			var configFile = OemResources.Instance.Server.ConfigFilePath;

			try
			{
				// Try to resolve for dev version...
				var fileName = Path.GetFileName(configFile);
				var currentPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				// relativePath is the part of currentPath below its third ancestor; for example,
				// C:\src\Corporate\A\B\bin gives A\B\bin.
				var relativePath = currentPath.Remove(0, Path.GetFullPath(Path.Combine(currentPath, @"..\..\..")).Length + 1);
				var corporateMarker = $"{Path.DirectorySeparatorChar}Corporate{Path.DirectorySeparatorChar}";
				var corporateRootIndex = currentPath.IndexOf(corporateMarker, StringComparison.OrdinalIgnoreCase);
				if (corporateRootIndex > 0)
				{
					// repositoryRoot ends at the Corporate folder without a trailing separator,
					// such as C:\src\Corporate. The > 0 test skips a marker found at index 0.
					var repositoryRoot = currentPath.Substring(0, corporateRootIndex + corporateMarker.Length - 1);
					var resultConfigFile = Path.Combine(repositoryRoot, "VideoOS.Server.Service", relativePath, fileName);
					if (File.Exists(resultConfigFile))
					{
						return resultConfigFile;
					}
				}
			}
			catch
			{
			}

			// If the lookup throws or no candidate file exists, the OEM installed path is
			// returned.
			return configFile;
		}

		/// <summary>
		/// Resolve the Management Server Web.config for this combined machine.
		/// </summary>
		public static string ResolveManagementServerWebConfig(IisHelper iisHelper)
		{
			// Both IIS helpers reject a null helper, then append Web.config to the application's
			// physical path under the configured site.
			if (iisHelper == null)
			{
				throw new ArgumentNullException(nameof(iisHelper));
			}

			return Path.Combine(iisHelper.GetPhysicalPath(IisHelper.ConfiguredWebSiteId, "/ManagementServer"), "Web.config");
		}

		/// <summary>
		/// Resolve the Report Server Web.config for this combined machine.
		/// </summary>
		public static string ResolveReportServerWebConfig(IisHelper iisHelper)
		{
			if (iisHelper == null)
			{
				throw new ArgumentNullException(nameof(iisHelper));
			}

			return Path.Combine(iisHelper.GetPhysicalPath(IisHelper.ConfiguredWebSiteId, "/Reporting"), "Web.config");
		}
	}
}
