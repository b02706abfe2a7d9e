/*
 * Adds, deletes and lists feedback rows on advertisements through DalHelper. Listing by user name
 * joins the feedback to aspnet_Users inside the query.
 */
using System;
using System.Data;
using System.Linq;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Feedback Data Access Layer
    /// </summary>
    public class FeedbackDAL
    {
        public bool AddNewFeedback(int adv_id, Guid userId, string description, DateTime feedbackDate, bool isRead)
        {
            return DalHelper.Add(new FEEDBACK { ADV_ID = adv_id, USER_ID = userId, DESCRIPTION = description, FEEDBACK_DATE = feedbackDate, IS_READ = isRead });
        }

        public bool DeleteFb(int feedback_id, Guid userId)
        {
            // Deletes the feedback only when it belongs to userId. Otherwise it returns false, as
            // it does for an unknown id.
            return DalHelper.Remove<FEEDBACK>(feedback_id, m => m.USER_ID == userId);
        }

        public DataTable SelectFbByAdv(int adv_id)
        {
            return DalHelper.Select<FEEDBACK>(m => m.ADV_ID == adv_id);
        }

        public DataTable SelectFeedbackByUserName(string userName)
        {
            using (var db = Db.Instance.GetContext())
            {
                // The subquery keeps feedback whose USER_ID belongs to a user with this name.
                return DalHelper.ToDataTable(db.FEEDBACKs.Where(m => db.aspnet_Users.Any(u => u.UserId == m.USER_ID && u.UserName == userName)).ToList());
            }
        }
    }
}
