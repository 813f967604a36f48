// Stand-in for the outside management server client library: users and their roles.
using System;
using System.Collections.Generic;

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

        public Identity ReadIdentity(SearchFactor searchFactor, string name, QueryMembership membership)
        {
            throw new NotImplementedException();
        }
    }
}
