using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security.Strategy;
using System;
using System.Linq;
using System.Security.Principal;
using DevExpress.ExpressApp.Security;

namespace FENNELIX.Base.Security
{
    /// <summary>
    /// Static class with extensions for working with user administration info
    /// </summary>
    public static class SecuritySystemExtensions
    {
        /// <summary>
        /// Checks if current user has administrative rights
        /// </summary>
        /// <returns>True if current user has SecuritySystemRole 
        /// whose IsAdministrative property is set to true, False otherwise</returns>
        public static bool IsCurrentUserAdmin()
        {
            // Ensure a security system instance is present
            if (DevExpress.ExpressApp.SecuritySystem.Instance == null || DevExpress.ExpressApp.SecuritySystem.Instance.GetType().Name.Contains("Dummy"))
            {
                // Dev environment (document reopen) -- no active user
                return true;
            }

            return DevExpress.ExpressApp.SecuritySystem.Instance.IsUserAdmin();
        }
        
        /// <summary>
        /// Checks if a user has administrative rights
        /// </summary>
        /// <param name="secSystem">Security System to Extend</param>
        /// <returns>True if user has SecuritySystemRole
        /// whose IsAdministrative property is set to true, False otherwise</returns>
        public static bool IsUserAdmin(this ISecurityStrategyBase secSystem)
        {
            bool result = false;

            if(secSystem.User is ISecurityUserWithRoles)
            {
                foreach (ISecurityRole role in ((ISecurityUserWithRoles)secSystem.User).Roles)
                {
                    if (role is SecuritySystemRoleBase && !result)
                    {
                        result = ((SecuritySystemRoleBase)role).IsAdministrative;
                        if (result) return true;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Gets all role name wtih current user
        /// </summary>
        /// <param name="secSystem">Security System to Extend</param>
        /// <returns>Collections of user's role names.</returns>
        public static string[] GetUserRoleNames(this ISecurityStrategyBase secSystem)
        {
            // Security user could either by a user or an operation state machine            
            if (secSystem.User is ISecurityUserWithRoles)
                return ((ISecurityUserWithRoles)secSystem.User).Roles.Select(i => i.Name).ToArray();

            return new string[0];
        }
        
        /// <summary>
        /// Checks weather a role is part of current user roles
        /// </summary>
        /// <param name="secSystem">Security System to Extend</param>
        /// <param name="roleName">RoleName to check in user</param>
        /// <returns>True if current user has passed role.</returns>
        public static bool IsUserInRole(this ISecurityStrategyBase secSystem, string roleName)
        {
            roleName = roleName.ToLower().Trim();
            return IsCurrentUserAdmin() || (from i in secSystem.GetUserRoleNames() where (i.ToLower() == roleName) select i).Any();
        }
        
        /// <summary>
        /// Checks weather a user roles contain any role from a given roles group
        /// </summary>
        /// <param name="secSystem">Security System to Extend</param>
        /// <param name="rolesToCheck">Roles to check</param>
        /// <returns>True/False</returns>
        public static bool IsUserInAnyRole(this ISecurityStrategyBase secSystem, string[] rolesToCheck)
        {
            if (IsCurrentUserAdmin())
                return true;
            
            foreach (string s in rolesToCheck)
            {
                if (secSystem.IsUserInRole(s))
                    return true;
            }

            return false;
        }        
    }
}
