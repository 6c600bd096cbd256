using System;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace ud_Utilities
{
    public static class Utilities
    {
        /// <summary>Drops the span tags a two colour module title carries, keeping their text.</summary>
        public static string RemoveTwoColorModuleTitleText(string title)
        {
            return Regex.Replace(title, "</?span[^>]*>", string.Empty, RegexOptions.IgnoreCase);
        }

        /// <summary>The button asks the message first and posts back only when confirmed.</summary>
        public static void AddConfirmButton(WebControl button, string message)
        {
            button.Attributes["onclick"] = "return confirm('" + message.Replace("'", "\\'") + "');";
        }

        /// <summary>True when the extension is one of the '|'-separated list in the app setting (case ignored).</summary>
        public static bool IsValidFileExtension(string extension, string appSettingKey)
        {
            foreach (string allowed in (ConfigurationManager.AppSettings[appSettingKey] ?? string.Empty).Split('|'))
            {
                if (allowed.Trim().Length > 0 && string.Equals(allowed.Trim(), extension, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>True when the size in KB is not over the app setting's KB.</summary>
        public static bool IsValidFileSize(double sizeInKb, string appSettingKey)
        {
            return sizeInKb <= Convert.ToDouble(ConfigurationManager.AppSettings[appSettingKey], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sets newWidth and newHeight to the size that fits width x height into maxWidth x maxHeight,
        /// keeping its proportions; both become 0 when the image already fits and needs no resizing.
        /// </summary>
        public static void ResizeImage(ref int newWidth, ref int newHeight, int maxWidth, int maxHeight, int width, int height)
        {
            if (width <= maxWidth && height <= maxHeight)
            {
                newWidth = 0;
                newHeight = 0;
                return;
            }
            double ratio = Math.Min((double)maxWidth / width, (double)maxHeight / height);
            newWidth = Math.Max(1, (int)Math.Round(width * ratio));
            newHeight = Math.Max(1, (int)Math.Round(height * ratio));
        }
    }
}
