/*
 * The rows of the PropertyExpress tables, which the context exposes as DbSets. [Key] marks each
 * primary key, and the int keys are filled in by the database on insert. Users share one Guid
 * across aspnet_Users, aspnet_Membership and UserProfile, and the account code relies on that to
 * look rows up with Find. aspnet_UsersInRoles has no [Key] of its own; its composite key is set in
 * the context.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PropertyExpress.Site.Infra
{
    public partial class PROPERTY_TYPE
    {
        [Key]
        public int PROPERTY_TYPE_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public bool IS_ACTIVE { get; set; }
    }

    public partial class ESTATE
    {
        [Key]
        public int ESTATE_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public bool IS_ACTIVE { get; set; }
    }

    public partial class PURPOSE
    {
        [Key]
        public int PURPOSE_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public bool IS_ACTIVE { get; set; }
    }

    public partial class ROOM_TYPE
    {
        [Key]
        public int ROOM_TYPE_ID { get; set; }
        /// <summary>
        /// Nullable because AddNewRoomType leaves it unset. Until UpdateRoomType sets it, the room
        /// type is not found by a per-property-type search.
        /// </summary>
        public int? PROPERTY_TYPE_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public bool IS_ACTIVE { get; set; }
    }

    public partial class ADVERTISEMENT
    {
        [Key]
        public int ADV_ID { get; set; }
        public Guid USER_ID { get; set; }
        public int PROPERTY_TYPE_ID { get; set; }
        public int ESTATE_ID { get; set; }
        public int ROOM_TYPE_ID { get; set; }
        public int PURPOSE_ID { get; set; }
        public string ADDRESS { get; set; }
        /// <summary>
        /// SIZE and PRICE are decimals here but are stored as REAL through a conversion in the
        /// context.
        /// </summary>
        public decimal SIZE { get; set; }
        public decimal PRICE { get; set; }
        public int NO_OF_BEDROOMS { get; set; }
        public int NO_OF_BATHROOMS { get; set; }
        public DateTime POSTED_DATE { get; set; }
        /// <summary>
        /// Starts at 0 on insert and is raised by one on each IncreaseAdvViewCount call.
        /// </summary>
        public int VIEW_COUNT { get; set; }
        /// <summary>
        /// Holds whatever total UpdateAdvRating last wrote, and 0 before that.
        /// </summary>
        public int TOTAL_STAR { get; set; }
    }

    public partial class IMAGE_GALLERY
    {
        [Key]
        public int IMAGE_ID { get; set; }
        public int ADV_ID { get; set; }
        public string IMAGE_URL { get; set; }
    }

    public partial class FEEDBACK
    {
        [Key]
        public int FEEDBACK_ID { get; set; }
        public int ADV_ID { get; set; }
        public Guid USER_ID { get; set; }
        public string DESCRIPTION { get; set; }
        public DateTime FEEDBACK_DATE { get; set; }
        public bool IS_READ { get; set; }
    }

    public partial class RATING
    {
        [Key]
        public int RATING_ID { get; set; }
        public int ADV_ID { get; set; }
        public Guid USER_ID { get; set; }
        public DateTime RATING_DATE { get; set; }
        public int NO_OF_STAR { get; set; }
    }

    public partial class aspnet_Users
    {
        [Key]
        public Guid UserId { get; set; }
        public string UserName { get; set; }
    }

    public partial class aspnet_Membership
    {
        [Key]
        public Guid UserId { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The Base64 PBKDF2 hash of the password; the salt it needs is stored next to it.
        /// </summary>
        public string Password { get; set; }
        public string PasswordSalt { get; set; }
        /// <summary>
        /// Set true at creation and read by IsUserEnabled.
        /// </summary>
        public bool IsApproved { get; set; }
        public DateTime CreateDate { get; set; }
    }

    public partial class aspnet_Roles
    {
        [Key]
        public Guid RoleId { get; set; }
        public string RoleName { get; set; }
    }

    public partial class aspnet_UsersInRoles
    {
        /// <summary>
        /// Neither field is a key alone; the pair of them is the key.
        /// </summary>
        public Guid UserId { get; set; }
        public Guid RoleId { get; set; }
    }

    public partial class UserProfile
    {
        [Key]
        public Guid UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Gender { get; set; }
        public string MobileNo { get; set; }
    }
}
