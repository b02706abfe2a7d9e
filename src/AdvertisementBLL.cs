using System;
using System.Data;

using PropertyExpress.Site.Infra.Advertisement;
using PropertyExpress.Site.Infra;
using PropertyExpress.Site.Common.Utility;
using System.Linq;


namespace PropertyExpress.Site.Business
{
    /// <summary>
    /// Advertisement Business Layer
    /// </summary>
    public sealed class AdvertisementBLL
    {
        /// <summary>
        /// Not readonly; with the singleton below, this one AdvertisementDAL is shared by all
        /// callers.
        /// </summary>
        private AdvertisementDAL _AdvDAL = new AdvertisementDAL();

        /// <summary>
        /// Initializes a new instance of the AdvertisementBLL class.
        /// </summary>
        private AdvertisementBLL()
        {
        }

        #region Singlton pattern using poor man's synchronization

        /// <summary>
        /// Created once by the runtime's static initialization, which is thread-safe without a
        /// lock.
        /// </summary>
        private static readonly AdvertisementBLL _instance = new AdvertisementBLL();

        public static AdvertisementBLL Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Looks the id up by description on every call; nothing is cached, so each call opens a
        /// new context.
        /// </summary>
        public int GetForSalePurpose()
        {
            using (var db = new PropertyExpressEntities())
            {
                // Both sides are upper-cased so the match ignores case. First throws
                // InvalidOperationException when no row matches; with several matches, no ordering
                // is applied to choose one.
                return db.PURPOSEs.First(m => m.DESCRIPTION.ToUpper().Equals("For Sale".ToUpper())).PURPOSE_ID;
            }
        }
        /// <summary>
        /// Same lookup as GetForSalePurpose with the "For Rent" description; the context is
        /// disposed before returning, and only an int leaves the using block.
        /// </summary>
        public int GetForRentPurpose()
        {
            using (var db = new PropertyExpressEntities())
            {
                return db.PURPOSEs.First(m => m.DESCRIPTION.ToUpper().Equals("For Rent".ToUpper())).PURPOSE_ID;
            }
        }

        public DataSet GetTop10MostViewAds(DateTime start, DateTime end)
        {
            // Unlike the other methods, this catch does not log; the exception passes through
            // untouched.
            try
            {
                return _AdvDAL.GetTop10MostViewAds(start, end);
            }
            catch
            {
                // Re-throw for the caller to handle
                throw;            
            }
        }
        /// <summary>
        /// Adds a new advertisement
        /// </summary>
        /// <param name="userid">user id</param>        
        /// <param name="pro_type_id">property type id</param>
        /// <param name="estate_id">estate id</param>
        /// <param name="room_type_id">room type id</param>
        /// <param name="purpose_id">purpose id</param>
        /// <param name="address">address</param>
        /// <param name="size">size</param>
        /// <param name="price">price</param>
        /// <param name="no_of_bedrooms">no of bedrooms</param>
        /// <param name="no_of_bathrooms">no of bathrooms</param>
        /// <returns>boolean</returns>        
        public bool AddNewAdvertisment(Guid userid, int pro_type_id, int estate_id, int room_type_id, int purpose_id, string address, decimal size, decimal price, int no_of_bedrooms, int no_of_bathrooms)
        {
            try
            {
                // Takes no posted date; of these methods only UpdateAdv receives one.
                return _AdvDAL.AddNewAdvertisment(userid, pro_type_id, estate_id, room_type_id, purpose_id, address, size, price, no_of_bedrooms, no_of_bathrooms);
            }
            catch (Exception ex)
            {
                // Log.Write records the failure here, and throw; rethrows the same exception with
                // its original stack trace so callers still see it.
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Deletes the advertisement given the advertisement id
        /// </summary>
        /// <param name="adv_id">advertisment id</param>
        /// <returns>boolean</returns>
        public bool DeleteAdv(int adv_id)
        {
            try
            {
                // Deletion is by advertisement id only; no owner check happens in this layer.
                return _AdvDAL.DeleteAdv(adv_id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// increase the advertisment view count by 1 given the advertisement id
        /// </summary>
        /// <param name="adv_id">advertisment id</param>
        /// <returns>boolean</returns>
        public bool IncreaseAdvViewCount(int adv_id)
        {
            try
            {
                // Every call is forwarded, so each one counts as a view.
                return _AdvDAL.IncreaseAdvViewCount(adv_id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Retrieves the advertisement based on advertisement ID
        /// </summary>
        /// <param name="advId">advertisement id</param>
        /// <returns>advertisement</returns>
        public ADVERTISEMENT RetrieveAdvByid(int advId)
        {
            try
            {
                return _AdvDAL.RetrieveAdvByid(advId);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Retrieves the advertisements based on purpose ID
        /// </summary>
        /// <param name="purposeId">purpose id</param>
        /// <returns>advertisement datatable</returns>
        public DataTable RetrieveAdvByPurpose(int purposeId)
        {
            try
            {
                return _AdvDAL.RetrieveAdvByPurpose(purposeId);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets the advertisements matching the given criteria
        /// </summary>
        /// <param name="purposeId">purpose id</param>        
        /// <param name="propertyTypeId">property type id</param>
        /// <param name="estateId">estate id</param>
        /// <param name="minPrice">min price</param>
        /// <param name="maxPrice">max price</param>
        /// <param name="minSize">min size</param>
        /// <param name="maxSize">max size</param>
        /// <param name="minBedroom">min no of bedrooms</param>
        /// <param name="maxBedroom">max no of bedrooms</param>
        /// <param name="minBathroom">min no of bathrooms</param>
        /// <param name="maxBathroom">max no of bathrooms</param>
        /// <returns>datatable</returns>
        public DataTable GetAdvByCriteria(int purposeId, int propertyTypeId, int estateId, decimal minPrice, decimal maxPrice, decimal minSize, decimal maxSize, int minBedroom , int maxBedroom, int minBathroom, int maxBathroom)
        {
            try
            {                
                // Arguments keep the DAL's positional order: price range, size range, bedrooms,
                // bathrooms; swapping two decimals or two ints still compiles.
                return _AdvDAL.GetAdvByCriteria(purposeId, propertyTypeId, estateId,minPrice, maxPrice, minSize, maxSize,minBedroom ,maxBedroom, minBathroom, maxBathroom);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Retrieve advertisement by user id and purpose
        /// </summary>
        /// <param name="userid">user id</param>
        /// <param name="purpose_id">purpose id</param>
        /// <returns>datatable</returns>
        public DataTable RetrieveAdvByUserAndPurpose(Guid userid, int purpose_id)
        {
            try
            {
                // Takes the user's Guid, not the user name, so callers resolve the name first.
                return _AdvDAL.RetrieveAdvByUserAndPurpose(userid, purpose_id);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Gets the advertisement based on different criteria found from user search
        /// </summary>
        /// <param name="estate_id">estate id</param>
        /// <param name="minPrice">min price</param>
        /// <param name="maxPrice">max price</param>
        /// <returns>datatable</returns>
        public DataTable SearchAdvByCriteria(int estate_id, decimal minPrice, decimal maxPrice)
        {
            // No try/catch here, so failures are not logged and reach the caller directly.
            return _AdvDAL.SearchAdvByCriteria(estate_id, minPrice, maxPrice);
        }


        /// <summary>
        /// Updates the advertisament
        /// </summary>
        /// <param name="adv_id">advertisement id</param>        
        /// <param name="user_id">user id</param>
        /// <param name="prop_type_id">property type id</param>
        /// <param name="estate_id">estate id</param>
        /// <param name="room_type_id">room type id</param>
        /// <param name="purpose_id">purpose id</param>
        /// <param name="address">address</param>
        /// <param name="size">size</param>
        /// <param name="price">price</param>
        /// <param name="no_of_bedrooms">no of bedrooms</param>
        /// <param name="no_of_bathrooms">no of bathrooms</param>
        /// <param name="posted_date">posted date</param>
        /// <returns>boolean</returns>
        public bool UpdateAdv(int adv_id, Guid user_id, int prop_type_id, int estate_id, int room_type_id, int purpose_id, string address, decimal  size , decimal price, int no_of_bedrooms, int no_of_bathrooms, DateTime posted_date)
        {
            try
            {
                // posted_date comes from the caller and is passed as is; this layer does not stamp
                // the current time.
                return _AdvDAL.UpdateAdv(adv_id, user_id, prop_type_id, estate_id, room_type_id, purpose_id, address, size , price , no_of_bedrooms, no_of_bathrooms , posted_date);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }
    }
}
