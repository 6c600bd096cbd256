/*
 * Turns a module's settings hashtable into typed, read-only values that the slide show display
 * controls read. Each field starts with a default. Loading then overwrites it: string settings are
 * copied only when their key is present, and bool and int settings go through the WebUtils parse
 * helpers with the field's current value passed as the fallback. The parameterless constructor
 * keeps every default. The hashtable constructor loads at once. Only getters are exposed, so
 * values are fixed after construction.
 */
using System;
using System.Web.Configuration;
using System.Collections;
using mojoPortal.Business;
using mojoPortal.Web.Framework;

namespace ud_ImageSlideShow
{
    public class ImageSlideShowConfiguration
    {
        private string customCssClass = string.Empty;

        public string CustomCssClass
        {
            get { return customCssClass; }
        }

        /// <summary>
        /// Default skin name; ImageSlideShowModule prefixes it with "jcarousel-skin-" to form the
        /// list's CSS class.
        /// </summary>
        private string customCssCarousel = "tango";

        public string CustomCssCarousel
        {
            get { return customCssCarousel; }
        }

        private bool showImageWrapSetting = false;

        public bool ShowImageWrapSetting
        {
            get { return showImageWrapSetting; }

        }

        /// <summary>
        /// When true, the display controls bind images from the module IDs in ModuleLoader instead
        /// of from their own module.
        /// </summary>
        private bool noInvidualModule = false;

        public bool NoInvidualModule
        {
            get { return noInvidualModule; }

        }

        private bool useVerticalSetting = false;

        public bool UseVerticalSetting
        {
            get { return useVerticalSetting; }

        }

        private bool useRightToLeftSetting = false;

        public bool UseRightToLeftSetting
        {
            get { return useRightToLeftSetting; }

        }

        /// <summary>
        /// Copied to the carousel's Start property.
        /// </summary>
        private int startSetting = 1;

        public int StartSetting
        {
            get { return startSetting; }

        }

        private int offsetSetting = 1;

        public int OffsetSetting
        {
            get { return offsetSetting; }

        }

        /// <summary>
        /// Zero is copied as is to the carousel's Size property.
        /// </summary>
        private int sizeSetting = 0;

        public int SizeSetting
        {
            get { return sizeSetting; }

        }

        private int scrollItemSetting = 1;

        public int ScrollItemSetting
        {
            get { return scrollItemSetting; }

        }

        private int animationSetting = 200;

        public int AnimationSetting
        {
            get { return animationSetting; }

        }

        private string easingSetting = string.Empty;

        public string EasingSetting
        {
            get { return easingSetting; }

        }

        /// <summary>
        /// Zero is copied as is to the carousel's Auto property.
        /// </summary>
        private int autoSetting = 0;

        public int AutoSetting
        {
            get { return autoSetting; }

        }

        /// <summary>
        /// Copied to the carousel's WrapMode unless the WrapSetting key replaces it.
        /// </summary>
        private string wrapSetting = "circular";

        public string WrapSetting
        {
            get { return wrapSetting; }

        }

        /// <summary>
        /// Used as a prefix for generated JavaScript function names; an empty value means
        /// ImageSlideShowModule emits no functions for it.
        /// </summary>
        private string itemVisibleInCallbackSetting = string.Empty;

        public string ItemVisibleInCallbackSetting
        {
            get { return itemVisibleInCallbackSetting; }

        }

        private string itemVisibleOutCallbackSetting = string.Empty;

        public string ItemVisibleOutCallbackSetting
        {
            get { return itemVisibleOutCallbackSetting; }

        }

        /// <summary>
        /// Semicolon-separated module IDs, for example "12;15", as produced by
        /// ModuleSelectorSetting.GetValue.
        /// </summary>
        private string moduleLoader = string.Empty;

        public string ModuleLoader
        {
            get { return moduleLoader; }

        }
        public ImageSlideShowConfiguration()
        {

        }

        /// <summary>
        /// Loads settings immediately; a null table throws from LoadSettings.
        /// </summary>
        public ImageSlideShowConfiguration(Hashtable settings)
        {
            LoadSettings(settings);
        }

        private void LoadSettings(Hashtable settings)
        {
            // A null table is rejected with an exception instead of silently keeping the defaults.
            if (settings == null)
            {
                throw new ArgumentException("must pass in a hashtable of settings");
            }

            // An existing key with an empty value still replaces the default; for example, a blank
            // CustomCssCarouselSetting leaves an empty skin name, which ImageSlideShowModule maps
            // back to tango.
            if (settings.Contains("CustomCssClassSetting"))
            {
                this.customCssClass = settings["CustomCssClassSetting"].ToString();
            }

            if (settings.Contains("CustomCssCarouselSetting"))
            {
                this.customCssCarousel = settings["CustomCssCarouselSetting"].ToString();
            }

            // Each call passes the field's current value as the fallback for the helper to use.
            showImageWrapSetting = WebUtils.ParseBoolFromHashtable(settings, "ShowImageWrapSetting", showImageWrapSetting);
            noInvidualModule = WebUtils.ParseBoolFromHashtable(settings, "NoInvidualModuleSetting", noInvidualModule);
            useVerticalSetting = WebUtils.ParseBoolFromHashtable(settings, "UseVerticalSetting", useVerticalSetting);
            useRightToLeftSetting = WebUtils.ParseBoolFromHashtable(settings, "UseRightToLeftSetting", useRightToLeftSetting);
            startSetting = WebUtils.ParseInt32FromHashtable(settings, "StartSetting", startSetting);
            offsetSetting = WebUtils.ParseInt32FromHashtable(settings, "OffsetSetting", offsetSetting);
            sizeSetting = WebUtils.ParseInt32FromHashtable(settings, "SizeSetting", sizeSetting);
            scrollItemSetting = WebUtils.ParseInt32FromHashtable(settings, "ScrollItemSetting", scrollItemSetting);
            animationSetting = WebUtils.ParseInt32FromHashtable(settings, "AnimationSetting", animationSetting);

            if (settings.Contains("EasingSetting"))
            {
                this.easingSetting = settings["EasingSetting"].ToString();
            }

            autoSetting = WebUtils.ParseInt32FromHashtable(settings, "AutoSetting", autoSetting);

            if (settings.Contains("WrapSetting"))
            {
                this.wrapSetting = settings["WrapSetting"].ToString();
            }

            if (settings.Contains("ItemVisibleInCallbackSetting"))
            {
                this.itemVisibleInCallbackSetting = settings["ItemVisibleInCallbackSetting"].ToString();
            }

            if (settings.Contains("ItemVisibleOutCallbackSetting"))
            {
                this.itemVisibleOutCallbackSetting = settings["ItemVisibleOutCallbackSetting"].ToString();
            }

            // Kept as the raw string; splitting into IDs happens in the module controls'
            // LoadSettings.
            if (settings.Contains("ModuleLoaderSetting"))
            {
                this.moduleLoader = settings["ModuleLoaderSetting"].ToString();
            }

        }

    }
}
