/*
 * Maps each advertisement operation to a DalHelper call on ADVERTISEMENT, and each call runs in
 * its own context. Writes look the row up by ADV_ID and return false for an unknown id. Reads
 * return DataTables whose columns carry ADVERTISEMENT's property names. The top-ten query is built
 * here so it can sort and cut the rows before turning them into a table.
 */
using System;
using System.Data;
using System.Linq;

namespace PropertyExpress.Site.Infra.Advertisement
{
    /// <summary>
    /// Advertisement Data Access Layer
    /// </summary>
    public class AdvertisementDAL
    {
        public bool AddNewAdvertisment(Guid userid, int pro_type_id, int estate_id, int room_type_id, int purpose_id, string address, decimal size, decimal price, int no_of_bedrooms, int no_of_bathrooms)
        {
            // ADV_ID is assigned by the database, the posting date is set to now, and the view
            // count starts at 0. TOTAL_STAR keeps its default of 0.
            return DalHelper.Add(new ADVERTISEMENT
            {
                USER_ID = userid,
                PROPERTY_TYPE_ID = pro_type_id,
                ESTATE_ID = estate_id,
                ROOM_TYPE_ID = room_type_id,
                PURPOSE_ID = purpose_id,
                ADDRESS = address,
                SIZE = size,
                PRICE = price,
                NO_OF_BEDROOMS = no_of_bedrooms,
                NO_OF_BATHROOMS = no_of_bathrooms,
                POSTED_DATE = DateTime.Now,
                VIEW_COUNT = 0
            });
        }

        public bool UpdateAdv(int adv_id, Guid user_id, int prop_type_id, int estate_id, int room_type_id, int purpose_id, string address, decimal size, decimal price, int no_of_bedrooms, int no_of_bathrooms, DateTime posted_date)
        {
            // Overwrites every column except ADV_ID, VIEW_COUNT and TOTAL_STAR. The posting date
            // comes from the caller.
            return DalHelper.Change<ADVERTISEMENT>(adv_id, m =>
            {
                m.USER_ID = user_id;
                m.PROPERTY_TYPE_ID = prop_type_id;
                m.ESTATE_ID = estate_id;
                m.ROOM_TYPE_ID = room_type_id;
                m.PURPOSE_ID = purpose_id;
                m.ADDRESS = address;
                m.SIZE = size;
                m.PRICE = price;
                m.NO_OF_BEDROOMS = no_of_bedrooms;
                m.NO_OF_BATHROOMS = no_of_bathrooms;
                m.POSTED_DATE = posted_date;
            });
        }

        public bool DeleteAdv(int adv_id)
        {
            return DalHelper.Remove<ADVERTISEMENT>(adv_id);
        }

        public bool IncreaseAdvViewCount(int adv_id)
        {
            // Loads the row, adds one and saves it. False when the id is unknown.
            return DalHelper.Change<ADVERTISEMENT>(adv_id, m => m.VIEW_COUNT++);
        }

        public bool UpdateAdvRating(int adv_id, int totalStar)
        {
            // Replaces the stored total with the value given; nothing is added to it.
            return DalHelper.Change<ADVERTISEMENT>(adv_id, m => m.TOTAL_STAR = totalStar);
        }

        public ADVERTISEMENT RetrieveAdvByid(int advId)
        {
            return DalHelper.Find<ADVERTISEMENT>(advId);
        }

        public DataTable RetrieveAdvByPurpose(int purposeId)
        {
            return DalHelper.Select<ADVERTISEMENT>(m => m.PURPOSE_ID == purposeId);
        }

        public DataTable RetrieveAdvByUserAndPurpose(Guid userid, int purpose_id)
        {
            return DalHelper.Select<ADVERTISEMENT>(m => m.USER_ID == userid && m.PURPOSE_ID == purpose_id);
        }

        public DataTable GetAdvByCriteria(int purposeId, int propertyTypeId, int estateId, decimal minPrice, decimal maxPrice, decimal minSize, decimal maxSize, int minBedroom, int maxBedroom, int minBathroom, int maxBathroom)
        {
            // Every criterion is required and every bound is inclusive. With bedrooms 2 to 4, a
            // 3-bedroom listing passes and a 1-bedroom listing does not. Prices and sizes are
            // stored as REAL, so these comparisons run on doubles.
            return DalHelper.Select<ADVERTISEMENT>(m =>
                m.PURPOSE_ID == purposeId && m.PROPERTY_TYPE_ID == propertyTypeId && m.ESTATE_ID == estateId &&
                m.PRICE >= minPrice && m.PRICE <= maxPrice && m.SIZE >= minSize && m.SIZE <= maxSize &&
                m.NO_OF_BEDROOMS >= minBedroom && m.NO_OF_BEDROOMS <= maxBedroom &&
                m.NO_OF_BATHROOMS >= minBathroom && m.NO_OF_BATHROOMS <= maxBathroom);
        }

        public DataTable SearchAdvByCriteria(int estate_id, decimal minPrice, decimal maxPrice)
        {
            // Inclusive on both ends, so a price of exactly minPrice or maxPrice matches.
            return DalHelper.Select<ADVERTISEMENT>(m => m.ESTATE_ID == estate_id && m.PRICE >= minPrice && m.PRICE <= maxPrice);
        }

        public DataSet GetTop10MostViewAds(DateTime start, DateTime end)
        {
            using (var db = Db.Instance.GetContext())
            {
                // Keeps listings posted within the inclusive window, sorts them by views from most
                // to least, and keeps at most 10. Listings with equal views have no set order.
                var ads = db.ADVERTISEMENTs
                    .Where(m => m.POSTED_DATE >= start && m.POSTED_DATE <= end)
                    .OrderByDescending(m => m.VIEW_COUNT)
                    .Take(10)
                    .ToList();
                // The DataSet holds a single table, named ADVERTISEMENT after the entity type.
                var result = new DataSet();
                result.Tables.Add(DalHelper.ToDataTable(ads));
                return result;
            }
        }
    }
}
