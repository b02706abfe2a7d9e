using System;
using System.Data;
using PropertyExpress.Site.Infra;
using PropertyExpress.Site.Common.Utility;

namespace PropertyExpress.Site.Business
{
    /// <summary>
    /// Feedback Business Layer
    /// </summary>
    public class FeedbackBLL
    {
        /// <summary>
        /// Not readonly and shared through the single instance, as is _acctDAL; user names are
        /// resolved through AccountDAL directly, not AccountBLL.
        /// </summary>
        private FeedbackDAL _fbDAL = new FeedbackDAL();
        private AccountDAL _acctDAL = new AccountDAL();

        #region Singlton pattern using poor man's synchronization

        private static readonly FeedbackBLL _instance = new FeedbackBLL();

        public static FeedbackBLL Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the FeedbackBLL class.
        /// </summary>
        private FeedbackBLL()
        {
        }

        /// <summary>
        /// Creates a new Feedback
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <param name="userName">user name</param>
        /// <param name="description">description</param>
        /// <returns>boolean</returns>
        public bool AddNewFeedback(int adv_id, string userName, string description)
        {
            try
            {
                // This holds the membership record; its UserId Guid is what goes to the feedback
                // DAL. If GetMembership returns null, the UserId access throws
                // NullReferenceException, which is logged and rethrown.
                var userId = _acctDAL.GetMembership(userName);
                // DateTime.Now stamps server local time.
                _fbDAL.AddNewFeedback(adv_id, userId.UserId, description, DateTime.Now, false);
                // Returns true whenever AddNewFeedback completes without throwing.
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
        /// Deletes the Feedback
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <param name="userName">user name</param>
        /// <param name="feedback_id">feedback id</param>
        /// <returns>boolean</returns>
        public bool DeleteFeedback(int adv_id, string userName, int feedback_id)
        {
            try
            {
                var userId = _acctDAL.GetMembership(userName);
                // Deletion is keyed by feedback_id together with the user's id, not by the
                // advertisement.
                return _fbDAL.DeleteFb(feedback_id, userId.UserId);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Select Feedback by user 
        /// </summary>
        /// <param name="userName">user name</param>
        /// <returns>datatable</returns>
        public DataTable SelectFeebackByUsr(string userName)
        {
            try
            {
                // Passes the user name itself; unlike add and delete, no membership lookup happens
                // first.
                return _fbDAL.SelectFeedbackByUserName(userName);
            }
            catch (Exception ex)
            {
                Log.Write(ex);

                // Re-throw for the caller to handle
                throw;
            }
        }

        /// <summary>
        /// Retrieve Feedback By Adv
        /// </summary>
        /// <param name="adv_id">advertisement id</param>
        /// <returns>datatable</returns>
        public DataTable SelectFeedbackByAdv(int adv_id)
        {
            try
            {   
                return _fbDAL.SelectFbByAdv(adv_id);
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
