/*
 * Checks that deleting one slideshow module with its page's delete button removes that module's
 * rows in ud_ImageSlideShow, ud_ImageSlideShowCategory and mp_Modules, along with the
 * mp_ContentMeta and mp_FriendlyUrls rows keyed by its Guid. A second module on the same page must
 * keep exactly one row in each module table and still render its image.
 */
using Xunit;

namespace ImageSlideShow.Tests;

[Collection("site")]
public class DeleteTests(Site site)
{
    [Fact]
    public async Task DeletingAModuleRemovesItsImagesAndCategoriesOnly()
    {
        int page = site.NewPage();
        int gone = site.AddModule(page, Site.CarouselFeature, "Gone");
        int kept = site.AddModule(page, Site.CarouselFeature, "Kept");
        // The Guid is read before deletion, because the meta and friendly-url rows refer to it and
        // the module row will be gone afterwards.
        string guid = (string)site.Query("SELECT Guid FROM mp_Modules WHERE ModuleID = @p0", gone).Single()[0];
        foreach (int module in new[] { gone, kept })
        {
            site.AddImage(module, "image" + module, 0);
            site.Query("INSERT INTO ud_ImageSlideShowCategory (ModuleID, Name) VALUES (@p0, 'c')", module);
        }
        site.Query("INSERT INTO mp_ContentMeta (Guid, ModuleGuid, Name, Content) VALUES (@p0, @p1, 'keywords', 'x')", Guid.NewGuid().ToString(), guid);
        site.Query("INSERT INTO mp_FriendlyUrls (SiteID, PageGuid, FriendlyUrl, RealUrl) VALUES (1, @p0, 'gone', 'Default.aspx')", guid);

        string url = $"Default.aspx?pageid={page}";
        // The field delete{gone} does not start with __, so Post prefixes it with
        // ctl00$mainContent$.
        string html = await site.Post(url, await site.Get(url), new() { [$"delete{gone}"] = "Delete module" });

        foreach (string table in new[] { "ud_ImageSlideShow", "ud_ImageSlideShowCategory", "mp_Modules" })
        {
            Assert.Empty(site.Query($"SELECT * FROM {table} WHERE ModuleID = @p0", gone));
            Assert.Single(site.Query($"SELECT * FROM {table} WHERE ModuleID = @p0", kept));
        }
        Assert.Empty(site.Query("SELECT * FROM mp_ContentMeta WHERE ModuleGuid = @p0", guid));
        Assert.Empty(site.Query("SELECT * FROM mp_FriendlyUrls WHERE PageGuid = @p0", guid));
        Assert.Contains($"image{kept}.png", html);
    }
}
