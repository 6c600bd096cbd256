using System;
using System.Data;
using ud_ImageSlideShow.Data;

namespace ud_Utilities
{
    public class DBUtilities
    {
        /// <summary>The host's modules of the feature with that guid, with ModuleID and ModuleTitle.</summary>
        public DataTable GetModuleByModuleGuid(Guid featureGuid)
        {
            return DBHelper.ExecuteTable("SELECT m.ModuleID, m.ModuleTitle FROM mp_Modules m"
                + " JOIN mp_ModuleDefinitions d ON d.ModuleDefID = m.ModuleDefID WHERE d.Guid = @p0 ORDER BY m.ModuleID",
                featureGuid.ToString());
        }
    }
}
