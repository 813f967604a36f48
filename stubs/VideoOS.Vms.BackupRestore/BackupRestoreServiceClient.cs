// Stand-in for the outside backup/restore library's service client namespace, which the program
// imports but does not use.
namespace VideoOS.Vms.BackupRestore.BackupRestoreServiceClient
{
    internal static class NamespaceMarker
    {
    }
}
