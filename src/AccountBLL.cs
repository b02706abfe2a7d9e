using System.Data;
using PropertyExpress.Site.Infra;


namespace PropertyExpress.Site.Business
{
    /// <summary>
    /// Account Business Layer
    /// </summary>
    public sealed class AccountBLL
	{
        /// <summary>
        /// Typed as the interface but always bound to AccountDAL here; through the single instance
        /// below, every caller shares this one object.
        /// </summary>
        private readonly IAccountDAL _dal = new AccountDAL();

        #region Singlton pattern using poor man's synchronization

        /// <summary>
        /// The runtime runs this static initializer once, before first use, so no lock is needed;
        /// the private constructor keeps it the only instance.
        /// </summary>
        private static readonly AccountBLL _instance = new AccountBLL();

        /// <summary>
        /// Every request and thread gets the same object, so any field added to this class becomes
        /// shared state.
        /// </summary>
        public static AccountBLL Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the AccountBLL class.
        /// </summary>
        private AccountBLL()
        {
        }

        /// <summary>
        /// Gets the current name of the user.
        /// </summary>
        /// <returns>The current name of the user</returns>
        public string GetCurrentUserName()
        {
            // No method in this class catches or logs; exceptions from the DAL reach the caller
            // unchanged.
            return _dal.GetCurrentUserName();
        }	

        /// <summary>
        /// Create a new user account
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="password">user password</param>
        /// <param name="email">user email</param>
        /// <param name="roleName">role name</param>
        /// <returns>boolean</returns>
        public bool CreateUser(string userName, string password, string email, string roleName)
        {
            // Calls the same DAL overload as the four-argument CreateNewUserAccount below, so the
            // two methods behave identically.
            return _dal.CreateNewUserAccount(userName, password, email, roleName);
        }

        /// <summary>
        /// Create a new user account with user profile
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="password">user password</param>
        /// <param name="email">user email</param>
        /// <param name="roleName">role name</param>
        /// <param name="firstName">user first name</param>
        /// <param name="lastName">user last name</param>
        /// <param name="gender">user gender</param>
        /// <param name="mobileNo">user mobile no</param>
        /// <returns>boolean</returns>
        public bool CreateNewUserAccount(string userName, string password, string email, string roleName, string firstName, string lastName, string gender, string mobileNo)
        {
            // Profile fields go to the DAL in the same call that creates the account.
            return _dal.CreateNewUserAccount(userName, password, email, roleName, firstName, lastName, gender, mobileNo);
        }

        /// <summary>
        /// Create a new user account
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="password">user password</param>
        /// <param name="email">user email</param>
        /// <param name="roleName">role name</param>
        /// <returns>boolean</returns>
        public bool CreateNewUserAccount(string userName, string password, string email, string roleName)
        {
            return _dal.CreateNewUserAccount(userName, password, email, roleName);
        }

        /// <summary>
        /// Gets the user profile by user name
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>user profile</returns>
        public UserProfile GetProfileByUserName(string userName)
        {
            return _dal.GetProfileByUserName(userName);
        }

        /// <summary>
        /// Gets the user membership by user name
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>user membership</returns>
        public aspnet_Membership GetMembership(string userName)
        {
            return _dal.GetMembership(userName);
        }

        /// <summary>
        /// Delete user
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>boolean</returns>
        public bool DeleteUser(string userName)
        {
            return _dal.DeleteUser(userName);
        }

        /// <summary>
        /// Update user account
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="firstName">new user first name</param>
        /// <param name="lastName">new user last name</param>
        /// <param name="gender">new user gender</param>
        /// <param name="mobileNo">new user mobile no</param>
        /// <param name="IsApproved">new user account activation status</param>
        /// <returns>boolean</returns>
        public bool UpdateUserAccount(
            string userName, string firstName, string lastName, string gender, string mobileNo, bool IsApproved)
        {
            // Passes the profile fields and the approval flag together; the two-argument overload
            // below passes only approval.
            return _dal.UpdateUserAccount(userName, firstName, lastName, gender, mobileNo, IsApproved);
        }

        /// <summary>
        /// Change user password
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="newPassword">new password</param>
        /// <returns>boolean</returns>
        public bool ChangePassword(string userName, string newPassword)
        {
            // Only the new password is passed; no old password is checked at this layer.
            return _dal.ChangePassword(userName, newPassword);
        }

        /// <summary>
        /// Check if user exist
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>boolean</returns>
        public bool IsUserExist(string userName )
        {
            // The answer is whatever the DAL reports; nothing is cached in this layer.
            return _dal.IsUserExist(userName);
        }
        /// <summary>
        /// Check if user enabled
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>boolean</returns>
        public bool IsUserEnabled(string userName)
        {
            return _dal.IsUserEnabled(userName);
        }

        /// <summary>
        /// Update user account
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="isApproved">new user account activation status</param>
        /// <returns>boolean</returns>
        public bool UpdateUserAccount(string userName, bool isApproved)
        {
            // Only the approval flag is passed; no profile fields reach the DAL.
            return _dal.UpdateUserAccount(userName, isApproved);
        }

        /// <summary>
        /// Add User to role
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="roleName">role name</param>
        /// <returns>boolean</returns>
        public bool AddUserToRole(string userName, string roleName)
        {
            // Role changes go straight to the DAL; the role name is not checked against
            // GetAllRoles here.
            return _dal.AddUserToRole(userName, roleName);
        }

        /// <summary>
        /// Remove User from role
        /// </summary>
        /// <param name="userName">user name</param>
        /// <param name="roleName">role name</param>
        /// <returns>boolean</returns>
        public bool RemoveUserFromRole(string userName, string roleName)
        {
            return _dal.RemoveUserFromRole(userName, roleName);
        }
        /// <summary>
        /// Get All users
        /// </summary>
        /// <returns>datatable</returns>
        public DataTable GetAllUsers()
        {
            // Returned as an untyped DataTable, so callers read columns by the names the DAL gives
            // them.
            return _dal.GetAllUsers();
        }

        /// <summary>
        /// Get All roles
        /// </summary>
        /// <returns>datatable</returns>
        public DataTable GetAllRoles()
        {
            return _dal.GetAllRoles();
        }

	}
}
