// Stand-in for the mojoPortal host: it creates its database at first start, installs the
// features found under Setup/, shows the modules of a page, edits their settings, and deletes
// modules and sites through the registered delete handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Data;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;

namespace mojoPortal.Web
{
    public class Global : HttpApplication
    {
        /// <summary>
        /// On a new database: Setup/host.sql, then each feature folder's *.sql and *.config
        /// (feature definitions), then Setup/seed.sql.
        /// </summary>
        protected void Application_Start(object sender, EventArgs e)
        {
            if (Db.Query("SELECT name FROM sqlite_master WHERE name = 'mp_Sites'").Rows.Count > 0)
            {
                return;
            }
            string setup = Path.Combine(HttpRuntime.AppDomainAppPath, "Setup");
            Db.Execute(File.ReadAllText(Path.Combine(setup, "host.sql")));
            foreach (string folder in Directory.GetDirectories(setup))
            {
                foreach (string script in Directory.GetFiles(folder, "*.sql"))
                {
                    Db.Execute(File.ReadAllText(script));
                }
                foreach (string definitions in Directory.GetFiles(folder, "*.config"))
                {
                    InstallFeatures(definitions);
                }
            }
            Db.Execute(File.ReadAllText(Path.Combine(setup, "seed.sql")));
        }

        private static void InstallFeatures(string path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            foreach (XmlElement feature in document.SelectNodes("//Feature"))
            {
                Db.Execute("INSERT INTO mp_ModuleDefinitions (Guid, FeatureName, ControlSrc) VALUES (@p0, @p1, @p2)",
                    new Guid(feature.GetAttribute("Guid")).ToString(), feature.GetAttribute("Name"), feature.GetAttribute("ControlSrc"));
                int sortOrder = 0;
                foreach (XmlElement setting in feature.SelectNodes("Setting"))
                {
                    Db.Execute("INSERT INTO mp_ModuleDefinitionSettings (ModuleDefID, SettingName, DefaultValue, ControlSrc, SortOrder)"
                        + " SELECT max(ModuleDefID), @p0, @p1, @p2, @p3 FROM mp_ModuleDefinitions",
                        setting.GetAttribute("Name"), setting.GetAttribute("Default"), setting.GetAttribute("ControlSrc"), sortOrder++);
                }
            }
        }
    }

    /// <summary>Default.aspx?pageid=: the modules of a page, each with its settings link and delete button.</summary>
    public class HomePage : mojoBasePage
    {
        protected PlaceHolder phModules;
        protected Button btnDeleteSite;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            int pageId = WebUtils.ParseInt32FromQueryString("pageid", 1);
            DataTable modules = Db.Query("SELECT m.ModuleID, d.ControlSrc FROM mp_Modules m"
                + " JOIN mp_ModuleDefinitions d ON d.ModuleDefID = m.ModuleDefID WHERE m.PageID = @p0 ORDER BY m.SortOrder, m.ModuleID", pageId);
            foreach (DataRow row in modules.Rows)
            {
                int moduleId = Convert.ToInt32(row["ModuleID"]);
                Module module = new Module(moduleId);
                Hashtable settings = new Hashtable();
                foreach (DataRow setting in module.GetSettings().Rows)
                {
                    settings[setting["SettingName"]] = setting["SettingValue"].ToString();
                }
                SiteModuleControl view = (SiteModuleControl)LoadControl("~/" + row["ControlSrc"]);
                view.ID = "module" + moduleId;
                view.ModuleId = moduleId;
                view.PageId = pageId;
                view.ModuleConfiguration = module;
                view.Settings = settings;
                phModules.Controls.Add(view);

                phModules.Controls.Add(new HyperLink { NavigateUrl = "~/ModuleSettings.aspx?pageid=" + pageId + "&mid=" + moduleId, Text = "Settings" });
                Button delete = new Button { ID = "delete" + moduleId, Text = "Delete module", CommandArgument = moduleId.ToString() };
                delete.Command += (sender, args) => DeleteModule(Convert.ToInt32(args.CommandArgument));
                phModules.Controls.Add(delete);
            }
            btnDeleteSite.Click += (sender, args) => DeleteSite(siteSettings.SiteId);
        }

        private static IEnumerable<T> Handlers<T>(string section)
        {
            NameValueCollection registered = (NameValueCollection)ConfigurationManager.GetSection(section);
            foreach (string type in registered)
            {
                yield return (T)Activator.CreateInstance(Type.GetType(registered[type], true));
            }
        }

        private void DeleteModule(int moduleId)
        {
            Module module = new Module(moduleId);
            foreach (ContentDeleteHandlerProvider handler in Handlers<ContentDeleteHandlerProvider>("ContentDeleteHandlers"))
            {
                handler.DeleteContent(moduleId, module.ModuleGuid);
            }
            Db.Execute("DELETE FROM mp_ModuleSettings WHERE ModuleID = @p0; DELETE FROM mp_Modules WHERE ModuleID = @p0", moduleId);
            WebUtils.SetupRedirect(this, Request.RawUrl);
        }

        private void DeleteSite(int siteId)
        {
            foreach (SitePreDeleteHandlerProvider handler in Handlers<SitePreDeleteHandlerProvider>("SitePreDeleteHandlers"))
            {
                handler.DeleteSiteContent(siteId);
            }
            Db.Execute("DELETE FROM mp_ModuleSettings WHERE ModuleID IN (SELECT ModuleID FROM mp_Modules WHERE SiteID = @p0);"
                + " DELETE FROM mp_Modules WHERE SiteID = @p0; DELETE FROM mp_Pages WHERE SiteID = @p0;"
                + " DELETE FROM mp_FriendlyUrls WHERE SiteID = @p0; DELETE FROM mp_Sites WHERE SiteID = @p0", siteId);
            WebUtils.SetupRedirect(this, Request.RawUrl);
        }
    }

    /// <summary>
    /// ModuleSettings.aspx?pageid=&amp;mid=: one editor a setting of the module's feature, a text
    /// box or the setting control its definition names.
    /// </summary>
    public class ModuleSettingsPage : mojoBasePage
    {
        protected PlaceHolder phSettings;
        protected Button btnSave;
        private readonly Dictionary<string, Control> editors = new Dictionary<string, Control>();
        private DataTable settings;
        private int moduleId;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", -1);
            settings = new Module(moduleId).GetSettings();
            foreach (DataRow row in settings.Rows)
            {
                string name = row["SettingName"].ToString();
                string controlSrc = row["ControlSrc"].ToString();
                Control editor = controlSrc.Length > 0 ? LoadControl("~/" + controlSrc) : new TextBox();
                editor.ID = name;
                phSettings.Controls.Add(new LiteralControl("<div class=\"settingrow\"><label>" + name + "</label> "));
                phSettings.Controls.Add(editor);
                phSettings.Controls.Add(new LiteralControl("</div>"));
                editors[name] = editor;
            }
            btnSave.Click += btnSave_Click;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (IsPostBack)
            {
                return;
            }
            foreach (DataRow row in settings.Rows)
            {
                Control editor = editors[row["SettingName"].ToString()];
                string value = row["SettingValue"].ToString();
                if (editor is ISettingControl)
                {
                    ((ISettingControl)editor).SetValue(value);
                }
                else
                {
                    ((TextBox)editor).Text = value;
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<string, Control> editor in editors)
            {
                string value = editor.Value is ISettingControl ? ((ISettingControl)editor.Value).GetValue() : ((TextBox)editor.Value).Text;
                Db.Execute("INSERT OR REPLACE INTO mp_ModuleSettings (ModuleID, SettingName, SettingValue) VALUES (@p0, @p1, @p2)", moduleId, editor.Key, value);
            }
            WebUtils.SetupRedirect(this, "Default.aspx?pageid=" + WebUtils.ParseInt32FromQueryString("pageid", 1));
        }
    }
}
