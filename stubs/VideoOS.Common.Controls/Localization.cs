// Stand-in for the outside common controls library: display names of registered service types.
// It knows the types of the sample state; another type is shown by its id.
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Controls
{
    public static class Localization
    {
        private static readonly Dictionary<Guid, string> ServiceTypeNames = new Dictionary<Guid, string>
        {
            { new Guid("6f1c1b5e-0c1a-4f3e-9a51-0e7a3c2d4b10"), "Event Server" },
            { new Guid("6f1c1b5e-0c1a-4f3e-9a51-0e7a3c2d4b20"), "Log Server" },
            { new Guid("6f1c1b5e-0c1a-4f3e-9a51-0e7a3c2d4b30"), "Mobile Server" }
        };

        public static string MapServiceTypeToString(Guid serviceTypeId)
        {
            return ServiceTypeNames.TryGetValue(serviceTypeId, out string name) ? name : serviceTypeId.ToString();
        }
    }
}
