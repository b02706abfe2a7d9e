using System;
using PropertyExpress.Site.Infra;
using PropertyExpress.Site.Common.Utility;

namespace PropertyExpress.Site.Business
{   
    /// <summary>
    /// Rating Business Layer
    /// </summary>
    public class RatingBLL
    {
        /// <summary>
        /// All three DAL objects are shared through the single instance; AddRating uses all three.
        /// </summary>
        private RatingDAL _myRt = new RatingDAL();
        private AccountDAL _acctDAL = new AccountDAL();
        private Infra.Advertisement.AdvertisementDAL _advDAL = new Infra.Advertisement.AdvertisementDAL();

        #region Singlton pattern using poor man's synchronization

        private static readonly RatingBLL _instance = new RatingBLL();

        public static RatingBLL Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion
        /// <summary>
        /// Initializes a new instance of the RatingBLL class.
        /// </summary>
        private RatingBLL()
        {
        }

        /// <summary>
        /// Adds rating
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <param name="no_of_star">no of star</param>
        /// <param name="userName">user name</param>
        public void AddRating(int adv_id, int no_of_star, string userName)
        {
            try
            {
                // If GetMembership returns null, the UserId access throws NullReferenceException
                // before anything is written; it is logged and rethrown.
                var user = _acctDAL.GetMembership(userName);
                _myRt.addNewRating(adv_id, user.UserId, DateTime.Now, no_of_star);                                  
                // The total is fetched only after the new rating is added, then written to the
                // advertisement.
                int totalStar = _myRt.GetTotalNoOfStar(adv_id);
                _advDAL.UpdateAdvRating(adv_id, totalStar);
            }
            catch(Exception ex)
            {
                Log.Write(ex);
      
                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Select Rating by user name
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <param name="userName">user name</param>
        /// <param name="description">description</param>
        /// <returns>boolean</returns>
        public bool SelectRatingkByUsr(int adv_id, string userName, string description)
        {
            try
            {
                // Returns true whenever the query completes without throwing.
                _myRt.SelectRatingByUserName(userName);
                return true;
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }
        
        /// <summary>
        /// Select Rating by Advertisement
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <param name="description">description</param>
        /// <returns>boolean</returns>
        public bool SelectRatingByAdv(int adv_id, string description)
        {
            try
            {
                // The advertisement is loaded first and its ADV_ID passed on; a null result makes
                // the ADV_ID access throw, which is logged and rethrown.
                var myAdv = _advDAL.RetrieveAdvByid(adv_id);                
                _myRt.SelectRateByAdv(myAdv.ADV_ID);
                return true;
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
