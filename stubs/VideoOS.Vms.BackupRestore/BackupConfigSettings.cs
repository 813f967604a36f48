// Stand-in for the outside backup/restore library: what a backup holds besides its databases
// (its settings file, its registered services, the configuration data of the management database).
// The settings file is XML: root "BackupSettings"; per restore component a "ConfigData" element
// (attribute "Component") holding that component's configuration data; "RegisteredService"
// elements (attributes InstanceId, TypeId, Name, Description, CustomData, Enabled, Trusted) with
// "Address" elements (URL, Type). The management database's configuration data is a
// "CorporateConfigData" element with "DBVersion" and "ComputerName".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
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
        private XElement _settings;

        public IList<RegisteredService> RegisteredServices { get; set; }

        /// <summary>The configuration data the backup holds for a restore component (XML), or null.</summary>
        public string GetConfigData(string componentName)
        {
            return _settings.Elements("ConfigData").FirstOrDefault(data => (string)data.Attribute("Component") == componentName)?.Elements().FirstOrDefault()?.ToString();
        }

        public static BackupConfigSettings ReadFromFile(string fileName)
        {
            XElement settings = XDocument.Load(fileName).Root;
            return new BackupConfigSettings
            {
                _settings = settings,
                RegisteredServices = settings.Elements("RegisteredService").Select(service => new RegisteredService
                {
                    InstanceId = (Guid)service.Attribute("InstanceId"),
                    TypeId = (Guid)service.Attribute("TypeId"),
                    Name = (string)service.Attribute("Name"),
                    Description = (string)service.Attribute("Description"),
                    CustomData = (string)service.Attribute("CustomData"),
                    Enabled = (bool)service.Attribute("Enabled"),
                    Trusted = (bool)service.Attribute("Trusted"),
                    Addresses = service.Elements("Address").Select(address => new ServerAddress { URL = (string)address.Attribute("URL"), Type = (string)address.Attribute("Type") }).ToList()
                }).ToList()
            };
        }
    }

    public class CorporateConfigData
    {
        public string DBVersion { get; set; }
        public string ComputerName { get; set; }

        public static CorporateConfigData ReadCorporateConfigDataFromXml(string configData)
        {
            XElement data = XElement.Parse(configData);
            return new CorporateConfigData { DBVersion = (string)data.Element("DBVersion"), ComputerName = (string)data.Element("ComputerName") };
        }
    }
}
