// Stand-in for the outside common controls library: display names of registered service types.
using System;

namespace VideoOS.Common.Controls
{
    public static class Localization
    {
        public static string MapServiceTypeToString(Guid serviceTypeId)
        {
            throw new NotImplementedException();
        }
    }
}
