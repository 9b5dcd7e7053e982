// Stand-in for the Azure role runtime (Microsoft.WindowsAzure.ServiceRuntime), a host that is not here: the running
// process is the one instance of its role, with no endpoints of its own. Only the members that the project uses.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.WindowsAzure.ServiceRuntime
{
    public static class RoleEnvironment
    {
        public static RoleInstance CurrentRoleInstance { get; } = new RoleInstance();
    }

    public class RoleInstance
    {
        internal RoleInstance()
        {
            Role = new Role(this);
            InstanceEndpoints = new Dictionary<string, RoleInstanceEndpoint>();
        }

        public Role Role { get; }

        public IDictionary<string, RoleInstanceEndpoint> InstanceEndpoints { get; }
    }

    public class Role
    {
        internal Role(RoleInstance instance)
        {
            Instances = new ReadOnlyCollection<RoleInstance>(new[] { instance });
        }

        public ReadOnlyCollection<RoleInstance> Instances { get; }
    }

    public class RoleInstanceEndpoint
    {
    }
}
