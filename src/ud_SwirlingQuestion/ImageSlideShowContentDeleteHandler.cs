using System;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using ud_ImageSlideShow.Data;

namespace ud_SwirlingQuestion
{
    public class ImageSlideShowContentDeleteHandler : ContentDeleteHandlerProvider
    {
        /// <summary>
        /// When a module is deleted it calls out to any providers
        /// that have registered themselves in the web.config 
        /// under the ContentDeleteHandlers section
        /// 
        /// This deletes the slideshow images and categories of the module
        /// </summary>
        /// <param name="moduleId">the module being deleted</param>
        /// <param name="moduleGuid">the module guid</param>
        public override void DeleteContent (int moduleId, Guid moduleGuid)
        {
            // Removes the module's slideshow rows and categories, then the content meta and
            // friendly URLs keyed by the module guid. Each repository call deletes by module, so
            // running it twice just finds nothing left.
            DBImageSlideShow repository = new DBImageSlideShow();
            DBImageSlideShowCategory cateRepository = new DBImageSlideShowCategory();

            repository.DeleteByModule(moduleId);
            cateRepository.DeleteByModule(moduleId);

            ContentMetaRespository contentMetaRepository = new ContentMetaRespository();
            contentMetaRepository.DeleteByModule(moduleGuid);

            FriendlyUrl.DeleteByPageGuid(moduleGuid);

        }



    }
}
