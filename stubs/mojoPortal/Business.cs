// Stand-in for the mojoPortal host: its data access, module and site records, and the provider
// types that features derive from to take part in module and site deletion.
using System;
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;
using mojoPortal.Data;

namespace mojoPortal.Data
{
    /// <summary>The host's SQLite access: values are passed as @p0, @p1, ...</summary>
    public static class Db
    {
        private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return command;
        }

        private static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["Sqlite"].ConnectionString);
            connection.Open();
            return connection;
        }

        public static void Execute(string sql, params object[] values)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        public static DataTable Query(string sql, params object[] values)
        {
            DataTable table = new DataTable();
            using (SqliteConnection connection = Open())
            using (SqliteCommand command = Command(connection, sql, values))
            using (IDataReader reader = command.ExecuteReader())
            {
                table.Load(reader);
            }
            return table;
        }
    }
}

namespace mojoPortal.Business
{
    public class Module
    {
        public Module(int moduleId)
        {
            ModuleId = moduleId;
            DataTable table = Db.Query("SELECT SiteID, PageID, ModuleTitle, Guid FROM mp_Modules WHERE ModuleID = @p0", moduleId);
            if (table.Rows.Count == 0)
            {
                return;
            }
            DataRow row = table.Rows[0];
            SiteId = Convert.ToInt32(row["SiteID"]);
            PageId = Convert.ToInt32(row["PageID"]);
            ModuleTitle = row["ModuleTitle"].ToString();
            ModuleGuid = new Guid(row["Guid"].ToString());
        }

        public int ModuleId { get; private set; }
        public int SiteId { get; private set; }
        public int PageId { get; private set; }
        public string ModuleTitle { get; private set; }
        public Guid ModuleGuid { get; private set; }

        /// <summary>The settings of the module's feature definition: the stored value, else the default.</summary>
        public DataTable GetSettings()
        {
            return Db.Query("SELECT s.SettingName, s.ControlSrc, COALESCE(v.SettingValue, s.DefaultValue) AS SettingValue"
                + " FROM mp_Modules m JOIN mp_ModuleDefinitionSettings s ON s.ModuleDefID = m.ModuleDefID"
                + " LEFT JOIN mp_ModuleSettings v ON v.ModuleID = m.ModuleID AND v.SettingName = s.SettingName"
                + " WHERE m.ModuleID = @p0 ORDER BY s.SortOrder", ModuleId);
        }
    }

    public class SiteSettings
    {
        /// <summary>
        /// Only SiteName is read here, and it stays null when no site has this ID. mojoPortal's
        /// SiteSettings carries many more site properties.
        /// </summary>
        public SiteSettings(int siteId)
        {
            SiteId = siteId;
            foreach (DataRow row in Db.Query("SELECT SiteName FROM mp_Sites WHERE SiteID = @p0", siteId).Rows)
            {
                SiteName = row[0].ToString();
            }
        }

        public int SiteId { get; private set; }
        public string SiteName { get; private set; }
    }

    public class ContentMetaRespository
    {
        public void DeleteByModule(Guid moduleGuid)
        {
            Db.Execute("DELETE FROM mp_ContentMeta WHERE ModuleGuid = @p0", moduleGuid.ToString());
        }
    }

    public static class FriendlyUrl
    {
        public static void DeleteByPageGuid(Guid pageGuid)
        {
            Db.Execute("DELETE FROM mp_FriendlyUrls WHERE PageGuid = @p0", pageGuid.ToString());
        }
    }
}

namespace mojoPortal.Business.WebHelpers
{
    /// <summary>Registered in the web.config section ContentDeleteHandlers; called when a module is deleted.</summary>
    public abstract class ContentDeleteHandlerProvider
    {
        public abstract void DeleteContent(int moduleId, Guid moduleGuid);
    }

    /// <summary>Registered in the web.config section SitePreDeleteHandlers; called before a site is deleted.</summary>
    public abstract class SitePreDeleteHandlerProvider
    {
        public abstract void DeleteSiteContent(int siteId);
    }
}
