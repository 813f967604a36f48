/*
 * Carries two integer instance ids, one for network load and one for storage usage.
 */
namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class DeviceInstancesOverview
    {
        public int NetworkLoadInstanceId { get;  set; }
        public int StorageUsageInstanceId { get; set; }
    }
}
