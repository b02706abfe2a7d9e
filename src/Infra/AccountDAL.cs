/*
 * Keeps users, memberships, role links and profiles in the aspnet_ tables and UserProfiles. Each
 * public method opens its own context, finds the user by name, and then works through the user's
 * Guid key, which is shared by aspnet_Users, aspnet_Membership and UserProfile. Creating and
 * deleting a user touch several tables but save them in a single SaveChanges. Most writes return
 * false when the user name is unknown instead of throwing.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Account Data Access Layer. It does the work of the ASP.NET membership, role and profile
    /// providers on the aspnet_ tables; passwords are stored salted and hashed.
    /// </summary>
    public class AccountDAL : IAccountDAL
    {
        /// <summary>
        /// Gets the name of the signed-in user, whom the host sets as the thread's principal
        /// </summary>
        public string GetCurrentUserName()
        {
            // Returns null when no principal or identity is set.
            return Thread.CurrentPrincipal?.Identity?.Name;
        }

        /// <summary>
        /// A null profile means no UserProfiles row is written for this user.
        /// </summary>
        public bool CreateNewUserAccount(string userName, string password, string email, string roleName)
        {
            return CreateUser(userName, password, email, roleName, null);
        }

        public bool CreateNewUserAccount(string userName, string password, string email, string roleName, string firstName, string lastName, string gender, string mobileNo)
        {
            return CreateUser(userName, password, email, roleName,
                new UserProfile { FirstName = firstName, LastName = lastName, Gender = gender, MobileNo = mobileNo });
        }

        public UserProfile GetProfileByUserName(string userName)
        {
            // Null when the user is unknown, and also when the user exists but has no profile row.
            return FindByUserName<UserProfile>(userName);
        }

        public aspnet_Membership GetMembership(string userName)
        {
            return FindByUserName<aspnet_Membership>(userName);
        }

        public bool IsUserExist(string userName)
        {
            // Checks aspnet_Users alone; membership and profile rows play no part.
            return FindByUserName<aspnet_Users>(userName) != null;
        }

        public bool IsUserEnabled(string userName)
        {
            var membership = GetMembership(userName);
            // False both for an unknown user and for one whose membership is not approved.
            return membership != null && membership.IsApproved;
        }

        public bool UpdateUserAccount(string userName, string firstName, string lastName, string gender, string mobileNo, bool IsApproved)
        {
            // The profile and the approval flag change in one context and are saved together.
            using (var db = Db.Instance.GetContext())
            {
                var user = FindUser(db, userName);
                if (user == null)
                {
                    return false;
                }
                var profile = db.UserProfiles.Find(user.UserId);
                // A user who was created without a profile gets one here.
                if (profile == null)
                {
                    profile = new UserProfile { UserId = user.UserId };
                    db.UserProfiles.Add(profile);
                }
                profile.FirstName = firstName;
                profile.LastName = lastName;
                profile.Gender = gender;
                profile.MobileNo = mobileNo;
                // Expects the user to have a membership row, which CreateUser always writes.
                db.aspnet_Membership.Find(user.UserId).IsApproved = IsApproved;
                db.SaveChanges();
                return true;
            }
        }

        public bool UpdateUserAccount(string userName, bool isApproved)
        {
            var membership = GetMembership(userName);
            // The membership is looked up in one context, and DalHelper.Change opens a second one
            // to apply the flag.
            return membership != null && DalHelper.Change<aspnet_Membership>(membership.UserId, m => m.IsApproved = isApproved);
        }

        public bool ChangePassword(string userName, string newPassword)
        {
            var membership = GetMembership(userName);
            // SetPassword draws a new salt, so both the stored salt and the hash are replaced.
            return membership != null && DalHelper.Change<aspnet_Membership>(membership.UserId, m => SetPassword(m, newPassword));
        }

        public bool AddUserToRole(string userName, string roleName)
        {
            using (var db = Db.Instance.GetContext())
            {
                var user = FindUser(db, userName);
                if (user == null)
                {
                    return false;
                }
                // Creates the role if it is missing and adds a link only if none exists, so adding
                // twice still returns true.
                AddToRole(db, user.UserId, roleName);
                db.SaveChanges();
                return true;
            }
        }

        public bool RemoveUserFromRole(string userName, string roleName)
        {
            using (var db = Db.Instance.GetContext())
            {
                // The joins turn the names into ids. False when the user, the role or the link
                // between them is missing.
                var link = (from m in db.aspnet_UsersInRoles
                            join u in db.aspnet_Users on m.UserId equals u.UserId
                            join r in db.aspnet_Roles on m.RoleId equals r.RoleId
                            where u.UserName == userName && r.RoleName == roleName
                            select m).FirstOrDefault();
                if (link == null)
                {
                    return false;
                }
                db.aspnet_UsersInRoles.Remove(link);
                db.SaveChanges();
                return true;
            }
        }

        public DataTable GetAllUsers()
        {
            using (var db = Db.Instance.GetContext())
            {
                // This is an inner join, so a user with no membership row is left out.
                return DalHelper.ToDataTable((from u in db.aspnet_Users
                                              join m in db.aspnet_Membership on u.UserId equals m.UserId
                                              select new { u.UserName, m.Email, m.IsApproved }).ToList());
            }
        }

        public DataTable GetAllRoles()
        {
            return DalHelper.Select<aspnet_Roles>(m => true);
        }

        /// <summary>
        /// Deletes the user with its membership, profile and roles
        /// </summary>
        public bool DeleteUser(string userName)
        {
            using (var db = Db.Instance.GetContext())
            {
                var user = FindUser(db, userName);
                if (user == null)
                {
                    return false;
                }
                // Removes the role links, membership and profile, then the user row, and saves all
                // of them in one SaveChanges.
                db.aspnet_UsersInRoles.RemoveRange(db.aspnet_UsersInRoles.Where(m => m.UserId == user.UserId));
                db.aspnet_Membership.RemoveRange(db.aspnet_Membership.Where(m => m.UserId == user.UserId));
                db.UserProfiles.RemoveRange(db.UserProfiles.Where(m => m.UserId == user.UserId));
                db.aspnet_Users.Remove(user);
                db.SaveChanges();
                return true;
            }
        }

        /// <summary>
        /// Creates the user, its membership, its role (made when new) and its profile where one is given;
        /// false when the user name is taken
        /// </summary>
        private static bool CreateUser(string userName, string password, string email, string roleName, UserProfile profile)
        {
            using (var db = Db.Instance.GetContext())
            {
                // A taken name returns false before anything is added.
                if (FindUser(db, userName) != null)
                {
                    return false;
                }
                // The new Guid becomes the key of the user, the membership and any profile.
                var user = new aspnet_Users { UserId = Guid.NewGuid(), UserName = userName };
                // New accounts start approved, so IsUserEnabled is true for them straight away.
                var membership = new aspnet_Membership { UserId = user.UserId, Email = email, IsApproved = true, CreateDate = DateTime.Now };
                SetPassword(membership, password);
                db.aspnet_Users.Add(user);
                db.aspnet_Membership.Add(membership);
                AddToRole(db, user.UserId, roleName);
                if (profile != null)
                {
                    profile.UserId = user.UserId;
                    db.UserProfiles.Add(profile);
                }
                db.SaveChanges();
                return true;
            }
        }

        private static aspnet_Users FindUser(PropertyExpressEntities db, string userName)
        {
            return db.aspnet_Users.FirstOrDefault(m => m.UserName == userName);
        }

        private static T FindByUserName<T>(string userName) where T : class
        {
            using (var db = Db.Instance.GetContext())
            {
                var user = FindUser(db, userName);
                // Set<T>().Find works here because each type this is used with has the user's Guid
                // as its key.
                return user == null ? null : db.Set<T>().Find(user.UserId);
            }
        }

        private static void AddToRole(PropertyExpressEntities db, Guid userId, string roleName)
        {
            // This query reads saved rows, so a role added to this context but not yet saved is
            // not found.
            var role = db.aspnet_Roles.FirstOrDefault(m => m.RoleName == roleName);
            if (role == null)
            {
                role = new aspnet_Roles { RoleId = Guid.NewGuid(), RoleName = roleName };
                db.aspnet_Roles.Add(role);
            }
            // Any queries the database, so a link added earlier in the same unsaved context is not
            // seen. For a new user the link is always absent.
            if (!db.aspnet_UsersInRoles.Any(m => m.UserId == userId && m.RoleId == role.RoleId))
            {
                db.aspnet_UsersInRoles.Add(new aspnet_UsersInRoles { UserId = userId, RoleId = role.RoleId });
            }
        }

        private static void SetPassword(aspnet_Membership membership, string password)
        {
            // The salt is 16 random bytes, and the stored value is a 32-byte PBKDF2-SHA256 with
            // 10000 iterations, both in Base64. Checking a password means decoding the salt and
            // running the same call with the same settings.
            var salt = RandomNumberGenerator.GetBytes(16);
            membership.PasswordSalt = Convert.ToBase64String(salt);
            membership.Password = Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, salt, 10000, HashAlgorithmName.SHA256, 32));
        }
    }
}
