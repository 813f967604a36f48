/*
 * Units for live readings, with Unknown as the default of 0, and a result contract exposing the
 * display value, its unit, a percentage and an error flag.
 */
namespace VideoOS.Reporting.Web.Plugin.Live
{
    public enum Unit
    {
        Unknown,
        Percent,
        Bytes,
        KB,
        MB,
        GB,
        TB,
        BytesSec,
        KBSec,
        MBSec,
        GBSec,
        bps,
        Kbps,
        Mbps,
        Gbps
    }

    public interface ILiveResult
    {
        Unit DisplayUnit { get; }
        float DisplayValue { get; }
        float ValueInPercent { get; }

        bool Error { get; }

    }

}
