// Stand-in for the outside registry helper: reads a registry value, optionally from the other
// (32/64-bit) view; this machine has one view, so both read the same value.
namespace Microsoft.Win32
{
    public static class RegistryEx
    {
        public static object GetValue(string keyName, string valueName, object defaultValue, bool otherView)
        {
            return Registry.GetValue(keyName, valueName, defaultValue);
        }
    }
}
