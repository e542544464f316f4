// Stand-in for DevExpress XAF security (outside code, not available here): a plain sign-in service with a user and roles.
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.Security.Strategy;

namespace DevExpress.ExpressApp.Security
{
    /// <summary>Signs a user in: it becomes the security system in use and its user the current user.</summary>
    public class SecurityStrategy : ISecurityStrategyBase
    {
        public object User { get; private set; }
        public void Logon(object user) { User = user; SecuritySystem.Instance = this; SecuritySystem.CurrentUser = user; }
        public void Logoff() { User = null; SecuritySystem.CurrentUser = null; }
    }
}

namespace DevExpress.ExpressApp.Security.Strategy
{
    /// <summary>A user with a name and roles (its name is what LoggedInUserName() gives).</summary>
    public class SecuritySystemUser : ISecurityUserWithRoles
    {
        public SecuritySystemUser(string userName, params ISecurityRole[] roles) { UserName = userName; Roles = roles.ToList(); }
        public string UserName { get; set; }
        public IList<ISecurityRole> Roles { get; private set; }
        public override string ToString() { return UserName; }
    }
}
