/*
 * Drives the image edit page of a carousel module through real GETs and form posts, then checks
 * the results in the page HTML, in the ud_ImageSlideShow table and in the files under
 * Data/ImageSlideShow. Each test makes its own module with NewModule, so rows left by other tests
 * do not get in the way. Save always fetches the page before posting, so the post carries that
 * page's hidden state fields. Uploads are PNGs built by Site.Png, and stored files are measured
 * with Site.PngSize.
 */
using Xunit;

namespace ImageSlideShow.Tests;

[Collection("site")]
public class AdminTests(Site site)
{
    /// <summary>
    /// The page id is fixed at 1 and only the module id changes; callers append
    /// &amp;itemid=&lt;Guid&gt; to open one record.
    /// </summary>
    private static string EditUrl(int module) => $"ImageSlideShow/Admin/ImageSlideShowEdit.aspx?pageid=1&mid={module}";

    private int NewModule() => site.AddModule(site.NewPage(), Site.CarouselFeature, "Admin");

    private async Task<string> Save(string url, string name, byte[] file, string fileName = "photo.png")
    {
        string page = await site.Get(url);
        return await site.Post(url, page, new() { ["txtName"] = name, ["txtLink"] = "http://localhost/" + name, ["ddlTarget"] = "_blank",
            ["chkIsShow"] = "on", ["txtSortOrder"] = "3", ["btnSave"] = "Save" }, "nifImageSlideShow", fileName, file);
    }

    /// <summary>
    /// Single throws unless exactly one row has that name, and the query does not filter by module,
    /// so names must be unique across all tests that share the site database.
    /// </summary>
    private string UrlOf(string name) => (string)site.Query("SELECT Url FROM ud_ImageSlideShow WHERE Name = @p0", name).Single()[0];

    private bool Exists(string file) => File.Exists(Path.Combine(site.Root, "Data", "ImageSlideShow", file));

    [Fact]
    public async Task AddingAnImageCreatesTheRecordAndBothFittedFiles()
    {
        int module = NewModule();
        string html = await Save(EditUrl(module), "Added", Site.Png(1000, 500));

        Assert.Contains("<td>Added</td><td>3</td>", html);
        var row = site.Query("SELECT ModuleID, Link, LinkTarget, IsShow, Url FROM ud_ImageSlideShow WHERE Name = 'Added'").Single();
        // SQLite returns integers as long, hence the (long) cast and 1L; row[..4] leaves out Url,
        // which is checked below.
        Assert.Equal(new object[] { (long)module, "http://localhost/Added", "_blank", 1L }, row[..4]);
        string url = (string)row[4];
        // The stored file name is 32 upper-case hex digits plus .png, not the uploaded photo.png.
        Assert.Matches("^[0-9A-F]{32}\\.png$", url);
        Assert.Contains($"<img src='/Data/ImageSlideShow/{url}' alt='Added' />", html);
        // A 1000x500 upload gives an 800x400 _t file and a 120x60 main file, and both keep the 2:1
        // ratio of the source.
        Assert.Equal("800x400", site.PngSize(url.Replace(".png", "_t.png")));
        Assert.Equal("120x60", site.PngSize(url));
        // No file with _temp in its name may be left in the folder after the save.
        Assert.Empty(Directory.GetFiles(Path.Combine(site.Root, "Data", "ImageSlideShow"), "*_temp*"));
    }

    [Fact]
    public async Task GridListsAllTheModulesImagesAndPagesPastItsPageSize()
    {
        int module = NewModule();
        // Sort orders 0 to 11 put img00 to img09 on the first grid page and img10 and img11 on the
        // second.
        for (int i = 0; i < 12; i++) site.AddImage(module, $"img{i:00}", i);

        string page = await site.Get(EditUrl(module));
        // Each grid row renders one ibtnEdit control, so counting them counts rows: 10 of 12 shows
        // a page size of 10.
        Assert.Equal(10, System.Text.RegularExpressions.Regex.Matches(page, "ibtnEdit\"").Count);
        Assert.Contains("<td>img09</td>", page);
        // A pager click is a postback with __EVENTTARGET naming the grid and __EVENTARGUMENT set
        // to Page$2; both keys start with __, so Post leaves them unprefixed.
        string second = await site.Post(EditUrl(module), page, new() { ["__EVENTTARGET"] = "ctl00$mainContent$gvItems", ["__EVENTARGUMENT"] = "Page$2" });
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(second, "ibtnEdit\"").Count);
        Assert.Contains("<td>img11</td>", second);
    }

    [Fact]
    public async Task EditingOpensTheItemAndSavingReplacesItsFieldsAndFiles()
    {
        int module = NewModule();
        await Save(EditUrl(module), "Before", Site.Png(300, 200));
        string oldUrl = UrlOf("Before");

        string list = await site.Get(EditUrl(module));
        // Image buttons post their click coordinates as .x and .y fields, and ctl02 names the
        // grid's first data row, the only row here.
        string form = await site.Post(EditUrl(module), list, new() { ["gvItems$ctl02$ibtnEdit.x"] = "1", ["gvItems$ctl02$ibtnEdit.y"] = "1" });
        Assert.Contains("value=\"Before\"", form);
        Assert.Contains("value=\"http://localhost/Before\"", form);
        Assert.Contains("<option selected=\"selected\" value=\"_blank\">", form);
        Assert.Contains($"src=\"/Data/ImageSlideShow/{oldUrl}\" alt=\"Before\"", form);

        // The record's Guid is its itemid. Opening it under another module's id must neither fill
        // the form nor let a save change the record.
        string itemId = "&itemid=" + site.Query("SELECT Guid FROM ud_ImageSlideShow WHERE Name = 'Before'").Single()[0];
        string foreign = EditUrl(NewModule()) + itemId;
        Assert.DoesNotContain("value=\"Before\"", await site.Get(foreign));
        await Save(foreign, "Foreign", null, "");
        Assert.Equal(oldUrl, UrlOf("Before"));

        string itemUrl = EditUrl(module) + itemId;
        // Saving with a new file replaces Url and removes both old files. A 60x40 image stays
        // 60x40 in both outputs, unlike the 1000x500 image of the first test.
        await Save(itemUrl, "After", Site.Png(60, 40));
        string newUrl = UrlOf("After");
        Assert.NotEqual(oldUrl, newUrl);
        Assert.False(Exists(oldUrl) || Exists(oldUrl.Replace(".png", "_t.png")));
        Assert.Equal("60x40", site.PngSize(newUrl));
        Assert.Equal("60x40", site.PngSize(newUrl.Replace(".png", "_t.png")));

        // Saving with an empty file part keeps the current Url.
        await Save(itemUrl, "Renamed", null, "");
        Assert.Equal(newUrl, UrlOf("Renamed"));
    }

    [Fact]
    public async Task TheGridRowAndTheFormDeleteTheRecordAndBothFiles()
    {
        int module = NewModule();
        await Save(EditUrl(module), "RowDelete", Site.Png(50, 50));
        await Save(EditUrl(module), "FormDelete", Site.Png(50, 50));
        string rowUrl = UrlOf("RowDelete"), formUrl = UrlOf("FormDelete");

        string list = await site.Get(EditUrl(module));
        // Row controls are named by grid position, ctl02 for the first row and ctl03 for the
        // second, so the row is chosen by where RowDelete appears in the listing.
        string row = list.IndexOf("RowDelete") < list.IndexOf("FormDelete") ? "ctl02" : "ctl03";
        await site.Post(EditUrl(module), list, new() { [$"gvItems${row}$ibtnDelete.x"] = "1", [$"gvItems${row}$ibtnDelete.y"] = "1" });
        Assert.Empty(site.Query("SELECT * FROM ud_ImageSlideShow WHERE Name = 'RowDelete'"));
        Assert.False(Exists(rowUrl) || Exists(rowUrl.Replace(".png", "_t.png")));

        string itemId = "&itemid=" + site.Query("SELECT Guid FROM ud_ImageSlideShow WHERE Name = 'FormDelete'").Single()[0];
        string foreign = EditUrl(NewModule()) + itemId;
        // Deleting through another module's id must leave both the record and its file in place.
        await site.Post(foreign, await site.Get(foreign), new() { ["btnDelete"] = "Delete" });
        Assert.True(Exists(formUrl) && site.Query("SELECT * FROM ud_ImageSlideShow WHERE Name = 'FormDelete'").Count == 1);

        string itemUrl = EditUrl(module) + itemId;
        string form = await site.Get(itemUrl);
        string after = await site.Post(itemUrl, form, new() { ["btnDelete"] = "Delete" });
        Assert.Empty(site.Query("SELECT * FROM ud_ImageSlideShow WHERE ModuleID = @p0", module));
        Assert.False(Exists(formUrl) || Exists(formUrl.Replace(".png", "_t.png")));
        // Once the module's last record is gone, the page shows its empty-list text.
        Assert.Contains("No image slideshow created yet", after);
    }

    /// <summary>
    /// Each case breaks one upload rule: no file at all, a .txt name, or 501*1024 bytes, one KB
    /// over the 500 KB the message names. The expected text is matched exactly as the page joins
    /// it.
    /// </summary>
    [Theory]
    [InlineData("", 0, "You must provide an image")]
    [InlineData("notes.txt", 10, "The selected file extension is wrong")]
    [InlineData("huge.png", 501 * 1024, "The selected file size is too big500 KB")]
    public async Task CheckedMistakesAnswerWithTheirTextAndSaveNothing(string fileName, int size, string text)
    {
        int module = NewModule();
        // The file bytes are all zero; only the file name and size differ between cases.
        string html = await Save(EditUrl(module), "Mistake", new byte[size], fileName);
        Assert.Contains(text, html);
        Assert.Empty(site.Query("SELECT * FROM ud_ImageSlideShow WHERE ModuleID = @p0", module));
    }
}
