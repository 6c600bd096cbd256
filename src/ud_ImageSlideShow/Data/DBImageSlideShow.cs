/*
 * Maps rows of the slide show image table to ImageSlideShow objects and writes them back, each
 * method building one parameterized statement for DBHelper. All reads share one column list and
 * one row conversion in Load. Writes store the Guid as its string form and IsShow as 1 or 0, which
 * are the forms Load converts back.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ud_ImageSlideShow.Data
{
    /// <summary>The images of slide show modules, in the table ud_ImageSlideShow; lists come in SortOrder.</summary>
    public class DBImageSlideShow
    {
        /// <summary>
        /// The trailing space lets callers append a WHERE clause directly.
        /// </summary>
        private const string SelectAll = "SELECT Guid, ModuleID, CategoryID, Name, Url, Link, LinkTarget, IsShow, SortOrder FROM ud_ImageSlideShow ";

        /// <summary>
        /// A DBNull in ModuleID, CategoryID, IsShow or SortOrder makes Convert throw. A DBNull in a
        /// string column becomes an empty string, and then the Guid conversion throws.
        /// </summary>
        private static List<ImageSlideShow> Load(string sql, params object[] values)
        {
            List<ImageSlideShow> items = new List<ImageSlideShow>();
            foreach (DataRow row in DBHelper.ExecuteTable(sql, values).Rows)
            {
                items.Add(new ImageSlideShow
                {
                    Guid = new Guid(row["Guid"].ToString()),
                    ModuleId = Convert.ToInt32(row["ModuleID"]),
                    CategoryId = Convert.ToInt32(row["CategoryID"]),
                    Name = row["Name"].ToString(),
                    Url = row["Url"].ToString(),
                    Link = row["Link"].ToString(),
                    LinkTarget = row["LinkTarget"].ToString(),
                    IsShow = Convert.ToBoolean(row["IsShow"]),
                    SortOrder = Convert.ToInt32(row["SortOrder"])
                });
            }
            return items;
        }

        public List<ImageSlideShow> GetAll(int moduleId)
        {
            return Load(SelectAll + "WHERE ModuleID = @p0 ORDER BY SortOrder", moduleId);
        }

        /// <summary>The images of all the listed modules; ids that are not numbers are skipped.</summary>
        public List<ImageSlideShow> GetAll(string[] moduleIds)
        {
            // ids and names grow together, so each kept id gets the placeholder of its own index.
            // For {"3", "x", "7"} the names are @p0 and @p1 and the ids are 3 and 7, which gives
            // IN (@p0, @p1).
            List<object> ids = new List<object>();
            List<string> names = new List<string>();
            foreach (string value in moduleIds)
            {
                int id;
                if (int.TryParse(value, out id))
                {
                    names.Add("@p" + ids.Count);
                    ids.Add(id);
                }
            }
            // When no id parses, no query runs and an empty list is returned.
            if (ids.Count == 0)
            {
                return new List<ImageSlideShow>();
            }
            return Load(SelectAll + "WHERE ModuleID IN (" + string.Join(", ", names) + ") ORDER BY SortOrder", ids.ToArray());
        }

        public ImageSlideShow GetOne(Guid guid)
        {
            // Matches the string form that Create stores. The result is null when no row matches,
            // and only the first row is used if several match.
            List<ImageSlideShow> items = Load(SelectAll + "WHERE Guid = @p0", guid.ToString());
            return items.Count == 0 ? null : items[0];
        }

        public Guid Create(int moduleId, int categoryId, string name, string url, string link, string target, bool isShow, int sortOrder)
        {
            // The key is made here and returned, so the caller learns the new row's guid without
            // reading it back.
            Guid guid = Guid.NewGuid();
            DBHelper.ExecuteNonQuery("INSERT INTO ud_ImageSlideShow (Guid, ModuleID, CategoryID, Name, Url, Link, LinkTarget, IsShow, SortOrder)"
                + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
                guid.ToString(), moduleId, categoryId, name, url, link, target, isShow ? 1 : 0, sortOrder);
            return guid;
        }

        public void Update(Guid guid, int categoryId, string name, string url, string link, string target, bool isShow, int sortOrder)
        {
            // Placeholders follow argument order, so @p0 is the guid in the WHERE clause even
            // though it is written last. ModuleID is never changed.
            DBHelper.ExecuteNonQuery("UPDATE ud_ImageSlideShow SET CategoryID = @p1, Name = @p2, Url = @p3, Link = @p4, LinkTarget = @p5,"
                + " IsShow = @p6, SortOrder = @p7 WHERE Guid = @p0",
                guid.ToString(), categoryId, name, url, link, target, isShow ? 1 : 0, sortOrder);
        }

        public void Delete(Guid guid)
        {
            DBHelper.ExecuteNonQuery("DELETE FROM ud_ImageSlideShow WHERE Guid = @p0", guid.ToString());
        }

        public void DeleteByModule(int moduleId)
        {
            // Removes only the module's image rows. Category rows go through
            // DBImageSlideShowCategory.DeleteByModule.
            DBHelper.ExecuteNonQuery("DELETE FROM ud_ImageSlideShow WHERE ModuleID = @p0", moduleId);
        }
    }
}
