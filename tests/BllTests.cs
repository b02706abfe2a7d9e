/*
 * Exercises the business-layer singletons for lookups, accounts, advertisements, images, feedback
 * and ratings against a SQLite file in the temp folder whose name holds a fresh Guid. The static
 * constructor points the connection string at that file and seeds the two purposes before any test
 * runs, and the assembly attribute turns off parallel runs, since every test shares the file and
 * the static singletons. Helpers make unique users, post ads and read id columns out of returned
 * DataTables, so each test can find its own rows although rows from other tests stay in the file.
 * Absent rows are probed with int.MaxValue ids, a new Guid or the name "nobody".
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using PropertyExpress.Site.Business;
using PropertyExpress.Site.Infra;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PropertyExpress.Tests
{
    /// <summary>
    /// Tests of every public call of the BLL singletons, on a fresh SQLite file
    /// </summary>
    public class BllTests
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so Maintenance is
        /// already set when the constructor seeds the purposes.
        /// </summary>
        private static readonly MaintenanceBLL Maintenance = MaintenanceBLL.Instance;
        private static readonly AccountBLL Account = AccountBLL.Instance;
        private static readonly AdvertisementBLL Adv = AdvertisementBLL.Instance;

        static BllTests()
        {
            // The new Guid in the file name gives each run its own database file, so rows from an
            // earlier run are not seen.
            PropertyExpressEntities.ConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), "PropertyExpress.Tests." + Guid.NewGuid() + ".db");
            // Both purposes must exist before any ad is posted; the Purposes test also expects
            // GetForSalePurpose to map back to the "For Sale" description.
            Maintenance.AddNewPurpose("For Sale");
            Maintenance.AddNewPurpose("For Rent");
        }

        /// <summary>
        /// Reads one integer column from every row in table order, so Equal assertions on the array
        /// also check order; the cast throws, failing the test, if a cell is not an int.
        /// </summary>
        private static int[] Ids(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();
        }

        private static int IdOf(DataTable table, string column, string description)
        {
            // When several rows share the description the last one in the table is taken, and Last
            // throws if none matches, which fails the test.
            return table.Rows.Cast<DataRow>().Where(r => (string)r["DESCRIPTION"] == description).Select(r => (int)r[column]).Last();
        }

        /// <summary>
        /// Adds, updates and deletes a lookup: a deleted one leaves the active list and stays in the full one
        /// </summary>
        private static int CheckLookup(string column, Func<string, bool> add, Func<int, string, bool> update, Func<int, bool> delete,
            Func<int, string> descriptionById, Func<DataTable> all, Func<DataTable> active)
        {
            // A Guid description is unique, so IdOf finds exactly the row just added.
            var name = Guid.NewGuid().ToString();
            Assert.True(add(name));
            int id = IdOf(all(), column, name);
            Assert.Contains(id, Ids(active(), column));
            Assert.True(update(id, name + " new"));
            Assert.Equal(name + " new", descriptionById(id));
            Assert.True(delete(id));
            // Deletion is expected to be soft: the id leaves the active list but is still returned
            // by the full list.
            Assert.DoesNotContain(id, Ids(active(), column));
            Assert.Contains(id, Ids(all(), column));
            // No row is expected to have id int.MaxValue, so update and delete must report false
            // and the lookup must give null.
            Assert.False(update(int.MaxValue, name));
            Assert.False(delete(int.MaxValue));
            Assert.Null(descriptionById(int.MaxValue));
            return id;
        }

        private static string NewUser()
        {
            // The "N" format writes the Guid as 32 hex digits without hyphens, giving a new name
            // on each call.
            var userName = "user" + Guid.NewGuid().ToString("N");
            // This overload also stores a profile; later tests read back the first name Ann, last
            // name Lee and mobile number from it.
            Assert.True(Account.CreateNewUserAccount(userName, "secret1!", userName + "@example.com", "Member", "Ann", "Lee", "F", "555-0100"));
            return userName;
        }

        private static int PostAd(Guid userId, int purposeId, int estateId, decimal price, decimal size = 100, int bedrooms = 2, int bathrooms = 1)
        {
            Assert.True(Adv.AddNewAdvertisment(userId, 1, estateId, 1, purposeId, "1 Main St", size, price, bedrooms, bathrooms));
            // The new ad is taken as the highest ADV_ID among this user's ads for the purpose,
            // which relies on ids growing with each insert.
            return Ids(Adv.RetrieveAdvByUserAndPurpose(userId, purposeId), "ADV_ID").Max();
        }

        private static Guid UserId(string userName)
        {
            return Account.GetMembership(userName).UserId;
        }

        [Fact]
        public void PropertyTypes()
        {
            CheckLookup("PROPERTY_TYPE_ID", Maintenance.AddNewPropertyType, Maintenance.UpdatePropertyType, Maintenance.DeletePropertyType,
                id => Maintenance.GetPropertyTypeById(id)?.DESCRIPTION, Maintenance.GetAllPropertyType, Maintenance.GetAllActivePropertyType);
        }

        [Fact]
        public void Estates()
        {
            CheckLookup("ESTATE_ID", Maintenance.AddNewEstate, Maintenance.UpdateEstate, Maintenance.DeleteEstate,
                id => Maintenance.GetEstateById(id)?.DESCRIPTION, Maintenance.GetAllEstate, Maintenance.GetAllActiveEstate);
        }

        [Fact]
        public void Purposes()
        {
            CheckLookup("PURPOSE_ID", Maintenance.AddNewPurpose, Maintenance.UpdatePurpose, Maintenance.DeletePurpose,
                id => Maintenance.GetPurposeById(id)?.DESCRIPTION, Maintenance.GetAllPurpose, Maintenance.GetAllActivePurpose);
            // GetForSalePurpose is expected to return the id of the purpose seeded as "For Sale"
            // in the static constructor.
            Assert.Equal("For Sale", Maintenance.GetPurposeById(Adv.GetForSalePurpose()).DESCRIPTION);
        }

        [Fact]
        public void RoomTypes()
        {
            Assert.True(Maintenance.AddNewPropertyType("House"));
            int house = IdOf(Maintenance.GetAllPropertyType(), "PROPERTY_TYPE_ID", "House");
            // AddNewRoomType takes no property type, so the update delegate binds each room-type
            // update to House; the check after CheckLookup confirms that link.
            int id = CheckLookup("ROOM_TYPE_ID", Maintenance.AddNewRoomType, (room, desc) => Maintenance.UpdateRoomType(room, house, desc),
                Maintenance.DeleteRoomType, room => Maintenance.GetRoomTypeById(room)?.DESCRIPTION, Maintenance.GetAllRoomType, Maintenance.GetAllActiveRoomType);
            Assert.Equal(house, Maintenance.GetRoomTypeById(id).PROPERTY_TYPE_ID);

            Assert.True(Maintenance.AddNewRoomType("Studio"));
            int studio = IdOf(Maintenance.GetAllRoomType(), "ROOM_TYPE_ID", "Studio");
            // A new room type has no property type yet, so it is not listed among House's active
            // room types.
            Assert.DoesNotContain(studio, Ids(Maintenance.GetAllActiveRoomTypeByProp(house), "ROOM_TYPE_ID"));
            Assert.True(Maintenance.UpdateRoomType(studio, house, "Studio"));
            // Studio is expected alone because the room type left by CheckLookup, though also tied
            // to House, was deleted and is no longer active.
            Assert.Equal(new[] { studio }, Ids(Maintenance.GetAllActiveRoomTypeByProp(house), "ROOM_TYPE_ID"));
        }

        [Fact]
        public void MaintenanceLooksUpUserById()
        {
            var userName = NewUser();
            var userId = UserId(userName);
            Assert.Equal(userName + "@example.com", Maintenance.GetMembershipByUserId(userId).Email);
            Assert.Equal(userName, Maintenance.GetUserAccountByUserId(userId).UserName);
            // A fresh Guid matches no user, so the account lookup returns null.
            Assert.Null(Maintenance.GetUserAccountByUserId(Guid.NewGuid()));
        }

        [Fact]
        public void RegisterRefusesTakenName()
        {
            var userName = NewUser();
            Assert.Equal("Lee", Account.GetProfileByUserName(userName).LastName);
            // A taken name is refused even with a different password and email.
            Assert.False(Account.CreateNewUserAccount(userName, "other", "x@example.com", "Member"));
            Assert.True(Account.CreateNewUserAccount(userName + "b", "pw", "b@example.com", "Member"));
            // CreateUser makes an account with no profile, so the profile lookup below returns
            // null, and the repeat call with the same name returns false.
            Assert.True(Account.CreateUser(userName + "c", "pw", "c@example.com", "Agent"));
            Assert.False(Account.CreateUser(userName + "c", "pw", "c@example.com", "Agent"));
            Assert.Null(Account.GetProfileByUserName(userName + "c"));
            Assert.Contains("Agent", Account.GetAllRoles().Rows.Cast<DataRow>().Select(r => (string)r["RoleName"]));
        }

        [Fact]
        public void LookUpUserByName()
        {
            var userName = NewUser();
            Assert.True(Account.IsUserExist(userName));
            Assert.True(Account.IsUserEnabled(userName));
            Assert.Equal("Ann", Account.GetProfileByUserName(userName).FirstName);
            // The stored password must differ from the plain text that was given.
            Assert.NotEqual("secret1!", Account.GetMembership(userName).Password);
            Assert.False(Account.IsUserExist("nobody"));
            Assert.False(Account.IsUserEnabled("nobody"));
            Assert.Null(Account.GetMembership("nobody"));

            // GetCurrentUserName is expected to read the thread's principal, so the test sets one
            // with the new user's name and no roles.
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(userName), null);
            Assert.Equal(userName, Account.GetCurrentUserName());
        }

        [Fact]
        public void ChangeAccount()
        {
            var userName = NewUser();
            // The last argument false disables the account; the two-argument overload below
            // enables it again.
            Assert.True(Account.UpdateUserAccount(userName, "Bo", "Kim", "M", "555-0199", false));
            Assert.Equal("555-0199", Account.GetProfileByUserName(userName).MobileNo);
            Assert.False(Account.IsUserEnabled(userName));
            Assert.True(Account.UpdateUserAccount(userName, true));
            Assert.True(Account.IsUserEnabled(userName));

            var before = Account.GetMembership(userName);
            Assert.True(Account.ChangePassword(userName, "newSecret2!"));
            var after = Account.GetMembership(userName);
            // A password change must replace both the stored hash and the salt.
            Assert.NotEqual(before.Password, after.Password);
            Assert.NotEqual(before.PasswordSalt, after.PasswordSalt);
            Assert.False(Account.ChangePassword("nobody", "x"));
            Assert.False(Account.UpdateUserAccount("nobody", true));
        }

        [Fact]
        public void Roles()
        {
            var userName = NewUser();
            Assert.True(Account.AddUserToRole(userName, "Admin"));
            Assert.Contains("Admin", Account.GetAllRoles().Rows.Cast<DataRow>().Select(r => (string)r["RoleName"]));
            Assert.True(Account.RemoveUserFromRole(userName, "Admin"));
            // A second removal fails because the user is no longer in the role.
            Assert.False(Account.RemoveUserFromRole(userName, "Admin"));
            Assert.False(Account.AddUserToRole("nobody", "Admin"));
        }

        [Fact]
        public void AllUsers()
        {
            var userName = NewUser();
            var row = Account.GetAllUsers().Rows.Cast<DataRow>().Single(r => (string)r["UserName"] == userName);
            Assert.Equal(userName + "@example.com", row["Email"]);
            // IsApproved comes back as a boxed bool, so it is compared with true through the
            // object overload of Equal.
            Assert.Equal(true, row["IsApproved"]);
        }

        [Fact]
        public void DeleteUser()
        {
            var userName = NewUser();
            Assert.True(Account.DeleteUser(userName));
            Assert.False(Account.IsUserExist(userName));
            Assert.Null(Account.GetProfileByUserName(userName));
            // Deleting the same user twice returns false the second time.
            Assert.False(Account.DeleteUser(userName));
        }

        [Fact]
        public void PostAdvertisement()
        {
            var userId = UserId(NewUser());
            int id = PostAd(userId, Adv.GetForRentPurpose(), 3, 1500m);
            var ad = Adv.RetrieveAdvByid(id);
            Assert.Equal(1500m, ad.PRICE);
            // A new ad starts with a view count of 0.
            Assert.Equal(0, ad.VIEW_COUNT);
            Assert.Equal("For Rent", Maintenance.GetPurposeById(ad.PURPOSE_ID).DESCRIPTION);
        }

        [Fact]
        public void UpdateAdvertisement()
        {
            var userId = UserId(NewUser());
            int id = PostAd(userId, Adv.GetForSalePurpose(), 3, 200000m);
            // A fixed date lets the test check that UpdateAdv writes POSTED_DATE as given rather
            // than keeping the posting time.
            var posted = new DateTime(2020, 5, 1);
            Assert.True(Adv.UpdateAdv(id, userId, 1, 3, 1, Adv.GetForSalePurpose(), "2 High St", 120m, 210000m, 3, 2, posted));
            var ad = Adv.RetrieveAdvByid(id);
            Assert.Equal("2 High St", ad.ADDRESS);
            Assert.Equal(210000m, ad.PRICE);
            Assert.Equal(posted, ad.POSTED_DATE);
            // Updating an id no row has returns false.
            Assert.False(Adv.UpdateAdv(int.MaxValue, userId, 1, 3, 1, 1, "x", 1m, 1m, 1, 1, posted));
        }

        [Fact]
        public void DeleteAdvertisement()
        {
            int id = PostAd(UserId(NewUser()), Adv.GetForSalePurpose(), 3, 1m);
            Assert.True(Adv.DeleteAdv(id));
            Assert.Null(Adv.RetrieveAdvByid(id));
            Assert.False(Adv.DeleteAdv(id));
        }

        [Fact]
        public void ViewAdvertisement()
        {
            int id = PostAd(UserId(NewUser()), Adv.GetForSalePurpose(), 3, 1m);
            Assert.True(Adv.IncreaseAdvViewCount(id));
            Assert.True(Adv.IncreaseAdvViewCount(id));
            // Two increments from the starting count of 0 give 2.
            Assert.Equal(2, Adv.RetrieveAdvByid(id).VIEW_COUNT);
            Assert.False(Adv.IncreaseAdvViewCount(int.MaxValue));
        }

        [Fact]
        public void ListAdvertisements()
        {
            var userId = UserId(NewUser());
            int sale = PostAd(userId, Adv.GetForSalePurpose(), 3, 1m);
            int rent = PostAd(userId, Adv.GetForRentPurpose(), 3, 1m);
            var forSale = Ids(Adv.RetrieveAdvByPurpose(Adv.GetForSalePurpose()), "ADV_ID");
            Assert.Contains(sale, forSale);
            Assert.DoesNotContain(rent, forSale);
            // The array comparison also checks that the user has exactly one rent ad.
            Assert.Equal(new[] { rent }, Ids(Adv.RetrieveAdvByUserAndPurpose(userId, Adv.GetForRentPurpose()), "ADV_ID"));
        }

        [Fact]
        public void SearchKeepsWithinBounds()
        {
            var userId = UserId(NewUser());
            int sale = Adv.GetForSalePurpose();
            // A random estate id in 1000 to 100999 keeps this test's ads apart from those other
            // tests post with estate 3; the ad at estate + 1 lies outside every search here.
            int estate = 1000 + new Random().Next(100000);
            int low = PostAd(userId, sale, estate, 100000m, 80m, 2, 1);
            int high = PostAd(userId, sale, estate, 250000m, 150m, 4, 2);
            int rent = PostAd(userId, Adv.GetForRentPurpose(), estate, 100000m, 80m, 2, 1);
            PostAd(userId, sale, estate + 1, 100000m);

            // SearchAdvByCriteria filters on estate and price only, so the rent ad is included;
            // low at 100000 and high at 250000 both match, so both bounds are inclusive.
            Assert.Equal(new[] { low, high, rent }, Ids(Adv.SearchAdvByCriteria(estate, 100000m, 250000m), "ADV_ID"));
            // Raising the minimum by one cent drops low and rent, both priced 100000.
            Assert.Equal(new[] { high }, Ids(Adv.SearchAdvByCriteria(estate, 100000.01m, 250000m), "ADV_ID"));
            // The ranges are price, size, bedrooms and bathrooms; low (100000, 80, 2, 1) sits on
            // every lower bound and high (250000, 150, 4, 2) on every upper bound, while the rent
            // ad is left out by purpose.
            Assert.Equal(new[] { low, high }, Ids(Adv.GetAdvByCriteria(sale, 1, estate, 100000m, 250000m, 80m, 150m, 2, 4, 1, 2), "ADV_ID"));
            // Each of the next four calls narrows one range so that one ad falls out: price 250000
            // exceeds 249999, size 150 exceeds 149, four bedrooms exceed 3, and one bathroom is
            // below the minimum of 2.
            Assert.Equal(new[] { low }, Ids(Adv.GetAdvByCriteria(sale, 1, estate, 0m, 249999m, 0m, 1000m, 0, 9, 0, 9), "ADV_ID"));
            Assert.Equal(new[] { low }, Ids(Adv.GetAdvByCriteria(sale, 1, estate, 0m, 1000000m, 0m, 149m, 0, 9, 0, 9), "ADV_ID"));
            Assert.Equal(new[] { low }, Ids(Adv.GetAdvByCriteria(sale, 1, estate, 0m, 1000000m, 0m, 1000m, 0, 3, 0, 9), "ADV_ID"));
            Assert.Equal(new[] { high }, Ids(Adv.GetAdvByCriteria(sale, 1, estate, 0m, 1000000m, 0m, 1000m, 0, 9, 2, 9), "ADV_ID"));
            // With 2 instead of 1 as the second argument nothing matches, so that argument filters
            // too.
            Assert.Empty(Adv.GetAdvByCriteria(sale, 2, estate, 0m, 1000000m, 0m, 1000m, 0, 9, 0, 9).Rows);
        }

        [Fact]
        public void Top10MostViewedWithinDates()
        {
            var userId = UserId(NewUser());
            int sale = Adv.GetForSalePurpose();
            var ids = new int[12];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = PostAd(userId, sale, 3, 1m);
                // For i from 0 to 10 the dates run from 1 to 11 January 1990; the twelfth ad is
                // dated 1991 and falls outside the searched year.
                var posted = i == 11 ? new DateTime(1991, 1, 1) : new DateTime(1990, 1, 1 + i);
                Assert.True(Adv.UpdateAdv(ids[i], userId, 1, 3, 1, sale, "1 Main St", 1m, 1m, 1, 1, posted));
                // Ad i gets i views, so views rise from 0 to 11 across the twelve ads.
                for (int v = 0; v < i; v++)
                {
                    Adv.IncreaseAdvViewCount(ids[i]);
                }
            }

            var top = Adv.GetTop10MostViewAds(new DateTime(1990, 1, 1), new DateTime(1990, 12, 31)).Tables[0];
            // Eleven ads fall in 1990 with 0 to 10 views; taking ten by most views drops ad 0 and
            // gives ads 10 down to 1, which is ids[1..10] reversed.
            Assert.Equal(ids.Skip(1).Take(10).Reverse().ToArray(), Ids(top, "ADV_ID"));
        }

        [Fact]
        public void Images()
        {
            int id = PostAd(UserId(NewUser()), Adv.GetForSalePurpose(), 3, 1m);
            Assert.True(ImageGalleryBLL.Instance.AddImage(id, "/images/front.jpg"));
            var row = ImageGalleryBLL.Instance.RetrieveImageByAdv(id).Rows.Cast<DataRow>().Single();
            Assert.Equal("/images/front.jpg", row["IMAGE_URL"]);
            Assert.True(ImageGalleryBLL.Instance.DeleteImage((int)row["IMAGE_ID"]));
            Assert.Empty(ImageGalleryBLL.Instance.RetrieveImageByAdv(id).Rows);
            // Deleting an image that is already gone returns false.
            Assert.False(ImageGalleryBLL.Instance.DeleteImage((int)row["IMAGE_ID"]));
        }

        [Fact]
        public void Feedback()
        {
            var userName = NewUser();
            int id = PostAd(UserId(userName), Adv.GetForSalePurpose(), 3, 1m);
            var feedback = FeedbackBLL.Instance;
            Assert.True(feedback.AddNewFeedback(id, userName, "Is it still free?"));
            var row = feedback.SelectFeedbackByAdv(id).Rows.Cast<DataRow>().Single();
            Assert.Equal("Is it still free?", row["DESCRIPTION"]);
            Assert.Equal(new[] { (int)row["FEEDBACK_ID"] }, Ids(feedback.SelectFeebackByUsr(userName), "FEEDBACK_ID"));
            // A user other than the author cannot delete the feedback, and the row stays in place.
            Assert.False(feedback.DeleteFeedback(id, NewUser(), (int)row["FEEDBACK_ID"]));
            Assert.Single(feedback.SelectFeedbackByAdv(id).Rows);
            Assert.True(feedback.DeleteFeedback(id, userName, (int)row["FEEDBACK_ID"]));
            Assert.Empty(feedback.SelectFeedbackByAdv(id).Rows);
        }

        [Fact]
        public void RatingStoresStarTotal()
        {
            var userName = NewUser();
            int id = PostAd(UserId(userName), Adv.GetForSalePurpose(), 3, 1m);
            RatingBLL.Instance.AddRating(id, 3, userName);
            RatingBLL.Instance.AddRating(id, 4, NewUser());
            // Each rating adds its stars to the ad's TOTAL_STAR, so 3 + 4 gives 7.
            Assert.Equal(7, Adv.RetrieveAdvByid(id).TOTAL_STAR);
            Assert.True(RatingBLL.Instance.SelectRatingkByUsr(id, userName, ""));
            Assert.True(RatingBLL.Instance.SelectRatingByAdv(id, ""));
        }
    }
}
