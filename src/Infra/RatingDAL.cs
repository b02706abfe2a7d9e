/*
 * Stores and reads star ratings of advertisements through the RATINGs set: one call adds a row,
 * one sums an advertisement's stars, and two return matching rows as a DataTable, one filtering by
 * advertisement id and one by the user name found in aspnet_Users.
 */
using System;
using System.Data;
using System.Linq;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// Rating Data Access Layer
    /// </summary>
    public class RatingDAL
    {
        public bool addNewRating(int adv_id, Guid userId, DateTime ratingDate, int no_of_star)
        {
            return DalHelper.Add(new RATING { ADV_ID = adv_id, USER_ID = userId, RATING_DATE = ratingDate, NO_OF_STAR = no_of_star });
        }

        /// <summary>
        /// Sums the stars that the advertisement was given
        /// </summary>
        public int GetTotalNoOfStar(int adv_id)
        {
            using (var db = Db.Instance.GetContext())
            {
                return db.RATINGs.Where(m => m.ADV_ID == adv_id).Sum(m => m.NO_OF_STAR);
            }
        }

        public DataTable SelectRateByAdv(int adv_id)
        {
            return DalHelper.Select<RATING>(m => m.ADV_ID == adv_id);
        }

        public DataTable SelectRatingByUserName(string userName)
        {
            using (var db = Db.Instance.GetContext())
            {
                // The subquery over aspnet_Users matches a rating to the user whose UserId it
                // holds and whose UserName is given, and ToList loads the rows while the context
                // is still open, before the using block disposes it.
                return DalHelper.ToDataTable(db.RATINGs.Where(m => db.aspnet_Users.Any(u => u.UserId == m.USER_ID && u.UserName == userName)).ToList());
            }
        }
    }
}
