/*
 * A settings-editor control that lets an administrator tick modules in a check box list. The
 * choice is stored as semicolon-joined module IDs, the format the slide show controls split from
 * ModuleLoader. The host calls SetValue to load a stored string and GetValue to read the current
 * ticks back. Both call EnsureItems first, so the list exists even when OnInit did not create it.
 * On a first load, Page_Load rebinds and reselects; on postback it skips binding, so the posted
 * check states remain for GetValue.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using ud_Utilities;

namespace ud_ImageSlideShow
{
    public class ModuleSelectorSetting : System.Web.UI.UserControl, ISettingControl
    {
        private string selectedValue = string.Empty;
        protected CheckBoxList ddlListModule;
        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Without a current HTTP context, no Load handler is attached and no list is created
            // here.
            if (HttpContext.Current == null) { return; }

            this.Load += new EventHandler(this.Page_Load);
            EnsureItems();
        }

        #endregion

        #region Bind
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Page.IsPostBack) { return; }

            PopulateLabels();
            BindSelection();
        }

        private void PopulateLabels()
        {
        }

        #endregion


        #region Events

        private void EnsureItems()
        {
            // Keeps an existing list. A new one is added to Controls only when this control has no
            // children yet.
            if (ddlListModule != null) { return; }

            this.ddlListModule = new CheckBoxList();
            if (this.Controls.Count == 0)
            {
                this.Controls.Add(this.ddlListModule);
            }
        }

        private void GetSelectedItems()
        {
            // Collects ticked values with a trailing separator; for example, items 12 and 15 give
            // "12;15;", which becomes "12;15" after the last character is removed.
            selectedValue = string.Empty;

            foreach (ListItem item in ddlListModule.Items)
            {
                if (item.Selected == true)
                {
                    selectedValue = selectedValue + item.Value + ";";

                }
            }

            // With nothing ticked, the result stays empty; removing a character from it would
            // throw.
            if (selectedValue.Equals(string.Empty)) { return; }
            selectedValue = selectedValue.Remove(selectedValue.Length - 1);
        }

        private void BindSelection()
        {
            DBUtilities util = new DBUtilities();
            // Loads the modules for the fixed module GUID, showing ModuleTitle and storing
            // ModuleID as each item's value.
            ddlListModule.DataSource = util.GetModuleByModuleGuid(new Guid("0CD581AE-2832-4292-82D1-CB537552243B"));
            ddlListModule.DataTextField = "ModuleTitle";
            ddlListModule.DataValueField = "ModuleID";
            ddlListModule.DataBind();
            FormatModuleTitle();

            // Returns early with nothing ticked when there is no stored value or no modules to
            // show.
            if (selectedValue.Equals(string.Empty)) { return; }
            if (ddlListModule.Items.Count <= 0) { return; }

            if (!selectedValue.Equals(string.Empty))
            {
                char[] splitter = { ';' };
                string[] itemValues = selectedValue.Contains(";") ? selectedValue.Split(splitter) : new string[] { selectedValue };
                foreach (string value in itemValues)
                {
                    // IDs with no matching item, such as a module no longer returned, are skipped
                    // instead of throwing.
                    if (ddlListModule.Items.FindByValue(value) != null)
                    {
                        ddlListModule.Items.FindByValue(value).Selected = true;
                    }
                }
            }
            else
            {
                ddlListModule.SelectedIndex = 0;
            }
        }

        private void FormatModuleTitle()
        {
            foreach (ListItem item in ddlListModule.Items)
            {
                // Titles containing span markup are reduced to plain text by the shared utility
                // before the site suffix is added.
                if (item.Text.Contains("</span>"))
                {
                    item.Text = Utilities.RemoveTwoColorModuleTitleText(item.Text);
                }

                // Loads each module by its ID to append its site, for example "Gallery (Site 2)".
                // This is one lookup per list item, and the value must parse as an integer.
                Module currentModule = new Module(Convert.ToInt32(item.Value));
                item.Text = item.Text + " (Site " + currentModule.SiteId + ")";
            }
        }

        public string GetValue()
        {
            EnsureItems();
            GetSelectedItems();
            return selectedValue;
        }

        /// <summary>
        /// Rebinds immediately so the ticks reflect the given string, for example "12;15".
        /// </summary>
        public void SetValue(string val)
        {
            EnsureItems();
            selectedValue = val;
            BindSelection();
        }

        #endregion
    }
}
