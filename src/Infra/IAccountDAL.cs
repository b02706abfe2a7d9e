/*
 * Declares the account operations that AccountDAL carries out on users, memberships, roles and
 * profiles. Lookups take a user name. Most writes return false for an unknown user, and the
 * lookups return null for one.
 */
using System.Data;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Account Data Access Layer: users, their memberships, roles and profiles
    /// </summary>
    public interface IAccountDAL
    {
        string GetCurrentUserName();
        /// <summary>
        /// The shorter overload creates no profile row; the longer one writes the four profile
        /// fields too.
        /// </summary>
        bool CreateNewUserAccount(string userName, string password, string email, string roleName);
        bool CreateNewUserAccount(string userName, string password, string email, string roleName, string firstName, string lastName, string gender, string mobileNo);
        UserProfile GetProfileByUserName(string userName);
        aspnet_Membership GetMembership(string userName);
        bool DeleteUser(string userName);
        bool UpdateUserAccount(string userName, string firstName, string lastName, string gender, string mobileNo, bool IsApproved);
        bool UpdateUserAccount(string userName, bool isApproved);
        bool ChangePassword(string userName, string newPassword);
        bool IsUserExist(string userName);
        bool IsUserEnabled(string userName);
        bool AddUserToRole(string userName, string roleName);
        bool RemoveUserFromRole(string userName, string roleName);
        DataTable GetAllUsers();
        DataTable GetAllRoles();
    }
}
