// Stand-in for the outside management server client library: users and their roles, from
// "Users" in "managementserver.json" in the state folder (user name to the ids of its roles).
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    public enum SearchFactor
    {
        Basic
    }

    public enum QueryMembership
    {
        Direct,
        Transitive
    }

    public static class SecurityManager
    {
        /// <summary>The id of the built-in administrators role.</summary>
        public static readonly Guid AdministratorRoleId = new Guid("00000000-0000-0000-0000-000000000001");
    }

    public class Identity
    {
        public Identity(string name, IList<Guid> memberOfRoles)
        {
            Name = name;
            MemberOfRoles = memberOfRoles;
        }

        public string Name { get; }
        public IList<Guid> MemberOfRoles { get; }
    }

    public class SecuritySection
    {
        private readonly ServerConnection _serverConnection;

        public SecuritySection(ServerConnection serverConnection)
        {
            _serverConnection = serverConnection;
        }

        /// <summary>Null when the server knows no such user.</summary>
        public Identity ReadIdentity(SearchFactor searchFactor, string name, QueryMembership membership)
        {
            var roles = _serverConnection.Request()["Users"]?[name];
            return roles == null ? null : new Identity(name, roles.Select(role => new Guid((string)role)).ToList());
        }
    }
}
