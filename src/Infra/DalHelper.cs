using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace PropertyExpress.Site.Infra
{
    /// <summary>
    /// The row operations that the DAL classes share
    /// </summary>
    internal static class DalHelper
    {
        /// <summary>
        /// Inserts the row
        /// </summary>
        public static bool Add<T>(T row) where T : class
        {
            using (var db = Db.Instance.GetContext())
            {
                db.Add(row);
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Gets the row by its key, null when unknown
        /// </summary>
        public static T Find<T>(object id) where T : class
        {
            using (var db = Db.Instance.GetContext())
            {
                return db.Set<T>().Find(id);
            }
        }

        /// <summary>
        /// Changes the row with the given key and saves it; false when the key is unknown
        /// </summary>
        public static bool Change<T>(object id, Action<T> change) where T : class
        {
            using (var db = Db.Instance.GetContext())
            {
                var row = db.Set<T>().Find(id);
                if (row == null)
                {
                    return false;
                }
                change(row);
                db.SaveChanges();
                return true;
            }
        }

        /// <summary>
        /// Deletes the row with the given key; false when the key is unknown or the row fails the condition
        /// </summary>
        public static bool Remove<T>(object id, Func<T, bool> condition = null) where T : class
        {
            using (var db = Db.Instance.GetContext())
            {
                var row = db.Set<T>().Find(id);
                if (row == null || (condition != null && !condition(row)))
                {
                    return false;
                }
                db.Remove(row);
                return db.SaveChanges() > 0;
            }
        }

        /// <summary>
        /// Lists the rows that match as a datatable
        /// </summary>
        public static DataTable Select<T>(Expression<Func<T, bool>> where) where T : class
        {
            using (var db = Db.Instance.GetContext())
            {
                return ToDataTable(db.Set<T>().Where(where).ToList());
            }
        }

        /// <summary>
        /// Makes a datatable whose columns carry the properties' names
        /// </summary>
        public static DataTable ToDataTable<T>(IEnumerable<T> rows)
        {
            var table = new DataTable(typeof(T).Name);
            var properties = typeof(T).GetProperties();
            foreach (var property in properties)
            {
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            }
            foreach (var row in rows)
            {
                table.Rows.Add(properties.Select(p => p.GetValue(row) ?? DBNull.Value).ToArray());
            }
            return table;
        }
    }
}
