/*
 * Runs one scripted pass through the site's business layer and prints each step's result. It adds
 * lookup items and reads their ids back, registers a seller and a buyer, and makes the seller the
 * thread's user. The seller posts two listings, adds an image and a view, and then three searches
 * run. Last come feedback and a rating. The order matters: each later step uses ids read from
 * earlier inserts, and the seller's id comes from the principal set before it.
 */
using System;
using System.Data;
using System.Security.Principal;
using System.Threading;
using PropertyExpress.Site.Business;

// Calls the business layer as the site's pages would; the database is PropertyExpress.db beside this program.
var maintenance = MaintenanceBLL.Instance;
var account = AccountBLL.Instance;
var adv = AdvertisementBLL.Instance;

void Print(string step, object result) => Console.WriteLine(step + ": " + result);
DataTable PrintTable(string step, DataTable table)
{
    Console.WriteLine(step + ":");
    foreach (DataRow row in table.Rows)
    {
        Console.WriteLine("  " + string.Join(", ", row.ItemArray));
    }
    return table;
}
// Reads the first column of the last row as an int, which is taken to be the id. The row order is
// whatever the query returns, with no sort. On an empty table the index is -1 and the call throws.
int LastId(DataTable table) => (int)table.Rows[table.Rows.Count - 1][0];

Print("Add purpose For Sale", maintenance.AddNewPurpose("For Sale"));
Print("Add purpose For Rent", maintenance.AddNewPurpose("For Rent"));
Print("Add property type Apartment", maintenance.AddNewPropertyType("Apartment"));
Print("Add estate Riverside", maintenance.AddNewEstate("Riverside"));
Print("Add estate Hillview", maintenance.AddNewEstate("Hillview"));
Print("Add room type Studio", maintenance.AddNewRoomType("Studio"));
PrintTable("Active purposes", maintenance.GetAllActivePurpose());
// Each of these three ids comes from the last active row of its table. The advertisements below
// are linked to them.
int propertyType = LastId(PrintTable("Active property types", maintenance.GetAllActivePropertyType()));
int estate = LastId(PrintTable("Active estates", maintenance.GetAllActiveEstate()));
int roomType = LastId(PrintTable("Active room types", maintenance.GetAllActiveRoomType()));

Print("Register seller", account.CreateNewUserAccount("seller", "secret1!", "seller@example.com", "Member", "Ann", "Lee", "F", "555-0100"));
Print("Register buyer", account.CreateNewUserAccount("buyer", "secret2!", "buyer@example.com", "Member", "Bo", "Kim", "M", "555-0101"));
// The account layer reads the signed-in name from the thread principal, so this has to come before
// GetCurrentUserName and GetMembership.
Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("seller"), new[] { "Member" });
Print("Signed in", account.GetCurrentUserName());

// GetMembership returns null for an unknown name, and then .UserId throws. The lookup still works
// when the register step printed False because the name already existed.
var seller = account.GetMembership(account.GetCurrentUserName()).UserId;
int forSale = adv.GetForSalePurpose();
// The arguments run user, property type, estate, room type, purpose, address, size, price,
// bedrooms, bathrooms. This listing is 45 in size, priced 180000, with 1 bedroom and 1 bathroom.
Print("Post 1 River Rd", adv.AddNewAdvertisment(seller, propertyType, estate, roomType, forSale, "1 River Rd", 45m, 180000m, 1, 1));
Print("Post 9 River Rd", adv.AddNewAdvertisment(seller, propertyType, estate, roomType, forSale, "9 River Rd", 90m, 320000m, 3, 2));
// The id of the last listing the seller has for sale, which on a first run is expected to be 9
// River Rd.
int ad = LastId(PrintTable("Seller's advertisements for sale", adv.RetrieveAdvByUserAndPurpose(seller, forSale)));
Print("Add image", ImageGalleryBLL.Instance.AddImage(ad, "/images/9-river-rd.jpg"));
PrintTable("Images", ImageGalleryBLL.Instance.RetrieveImageByAdv(ad));
Print("View", adv.IncreaseAdvViewCount(ad));
// Read again after the increment so that the printed VIEW_COUNT shows the added view.
var viewed = adv.RetrieveAdvByid(ad);
Print("Views of " + viewed.ADDRESS, viewed.VIEW_COUNT);
// The price bounds are inclusive. 1 River Rd at 180000 falls inside 100000 to 200000, and 9 River
// Rd at 320000 does not.
PrintTable("Search: estate, 100000 to 200000", adv.SearchAdvByCriteria(estate, 100000m, 200000m));
// The arguments are purpose, type, estate, price 0 to 1000000, size 0 to 500, bedrooms 2 to 4,
// bathrooms 0 to 9. Only 9 River Rd, with 3 bedrooms, passes; 1 River Rd has 1 bedroom.
PrintTable("Search: for sale, 2 to 4 bedrooms", adv.GetAdvByCriteria(forSale, propertyType, estate, 0m, 1000000m, 0m, 500m, 2, 4, 0, 9));
// The window is the month up to now, filtered on posting date. The result is a DataSet, so the
// listings are read from its first table.
PrintTable("Most viewed this month", adv.GetTop10MostViewAds(DateTime.Now.AddMonths(-1), DateTime.Now).Tables[0]);

Print("Feedback by buyer", FeedbackBLL.Instance.AddNewFeedback(ad, "buyer", "Is parking included?"));
PrintTable("Feedback", FeedbackBLL.Instance.SelectFeedbackByAdv(ad));
RatingBLL.Instance.AddRating(ad, 4, "buyer");
// Read again after the rating so the printed TOTAL_STAR is the stored value.
var rated = adv.RetrieveAdvByid(ad);
Print("Star total of " + rated.ADDRESS, rated.TOTAL_STAR);
