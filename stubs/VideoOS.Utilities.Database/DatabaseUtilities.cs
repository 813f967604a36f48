// Stand-in for the outside database utilities library: the audit log of the management database
// (its table "AuditLog" on the SQL Server stand-in).
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace VideoOS.Utilities.Database
{
    public enum LogEntryId { Audit_Backup_finished }
    public enum SourceType { UACTaskAgent }
    public enum ResourceType { ManagementServer }
    public enum AuditType { ConfigurationChanged }
    public enum AccessGranted { Info }

    public class LogEntryAudit
    {
        public LogEntryAudit(LogEntryId id, string sourceAddress, SourceType sourceType, string sourceName, string userName, ResourceType resourceType, string resourceName, string resourceHost, string resourceId, AuditType auditType, AccessGranted accessGranted, string[] parameters)
        {
            Id = id;
            SourceAddress = sourceAddress;
            SourceType = sourceType;
            SourceName = sourceName;
            UserName = userName;
            ResourceType = resourceType;
            ResourceName = resourceName;
            ResourceHost = resourceHost;
            ResourceId = resourceId;
            AuditType = auditType;
            AccessGranted = accessGranted;
            Parameters = parameters;
        }

        public LogEntryId Id { get; }
        public string SourceAddress { get; }
        public SourceType SourceType { get; }
        public string SourceName { get; }
        public string UserName { get; }
        public ResourceType ResourceType { get; }
        public string ResourceName { get; }
        public string ResourceHost { get; }
        public string ResourceId { get; }
        public AuditType AuditType { get; }
        public AccessGranted AccessGranted { get; }
        public string[] Parameters { get; }
        public string Description { get; set; }
    }

    public class DatabaseUtilities : IDisposable
    {
        private readonly ISqlConnectionManager _sqlConnectionManager;

        public DatabaseUtilities(ISqlConnectionManager sqlConnectionManager)
        {
            _sqlConnectionManager = sqlConnectionManager;
        }

        public void AddAuditLogEntry(LogEntryAudit entry)
        {
            JObject row = JObject.FromObject(entry, JsonSerializer.Create(new JsonSerializerSettings { Converters = { new StringEnumConverter() } }));
            row.AddFirst(new JProperty("Time", DateTime.UtcNow));
            SqlServer.Change(_sqlConnectionManager.DatabaseName, database => SqlServer.Table(database, "AuditLog").Add(row));
        }

        public void Dispose()
        {
        }
    }
}
