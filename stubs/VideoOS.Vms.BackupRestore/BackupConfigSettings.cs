// Stand-in for the outside backup/restore library: what a backup holds besides its databases
// (its settings file, its registered services, the configuration data of the management database).
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Vms.BackupRestore
{
    public class RegisteredService
    {
        public Guid InstanceId { get; set; }
        public Guid TypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CustomData { get; set; }
        public bool Enabled { get; set; }
        public bool Trusted { get; set; }
        public IList<ServerAddress> Addresses { get; set; }
    }

    public class BackupConfigSettings
    {
        public IList<RegisteredService> RegisteredServices { get; set; }

        public static BackupConfigSettings ReadFromFile(string fileName)
        {
            throw new NotImplementedException();
        }
    }

    public class CorporateConfigData
    {
        public string DBVersion { get; set; }
        public string ComputerName { get; set; }

        public static CorporateConfigData ReadCorporateConfigDataFromXml(string configData)
        {
            throw new NotImplementedException();
        }
    }
}
