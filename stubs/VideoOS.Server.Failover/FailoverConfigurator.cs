// Stand-in for the outside failover configurator: its wizard and its silent (command line) form,
// both working through the IServerAccess they are given.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server.Failover.Configurator
{
    public interface IServerAccess
    {
        ServerConnection CreateConnection();
        CorporateSqlData CreateCorporateSqlAccessor();
        VmoClient CreateVmoClient(ServerConnection connection);
    }

    public class FailoverWizardForm : Form
    {
        public FailoverWizardForm(IServerAccess serverAccess, DPAPIProtectionProvider protectionProvider)
        {
            throw new NotImplementedException();
        }
    }

    public class FailoverConfiguratorSilent
    {
        private readonly IList<string> _parameters;
        private readonly IServerAccess _serverAccess;

        public FailoverConfiguratorSilent(IList<string> parameters, IServerAccess serverAccess)
        {
            _parameters = parameters;
            _serverAccess = serverAccess;
        }

        public void RunCommand()
        {
            throw new NotImplementedException();
        }
    }
}
