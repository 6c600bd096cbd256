/*
 * Exercises the settings page of a slideshow view module. The page offers a checkbox list of other
 * slideshow modules and stores the ticked ids in the ModuleLoaderSetting row as a semicolon-joined
 * list; the view then renders the images of those modules. Checkbox field names carry a position
 * index rather than the module id, so Index reads that index from the served form before the test
 * ticks a given module.
 */
using Xunit;

namespace ImageSlideShow.Tests;

[Collection("site")]
public class SettingsTests(Site site)
{
    private const string Selector = "ModuleLoaderSetting$ddlListModule$";

    [Fact]
    public async Task TickedModulesAreStoredAndShownByTheView()
    {
        int page = site.NewPage();
        int a = site.AddModule(site.NewPage(), Site.CarouselFeature, "<span>Two</span> tone");
        int b = site.AddModule(site.NewPage(), Site.CarouselFeature, "Plain");
        site.AddImage(a, "tickedA", 0);
        site.AddImage(b, "tickedB", 1);
        int view = site.AddModule(page, Site.NivoFeature, "Loader", ("NoInvidualModuleSetting", "true"));
        string url = $"ModuleSettings.aspx?pageid={page}&mid={view}";

        string form = await site.Get(url);
        // The label drops the markup from the module title and adds its site, and the view module
        // itself, Loader, is not offered in the list.
        Assert.Contains($"value=\"{a}\" /><label for=\"ctl00_mainContent_ModuleLoaderSetting_ddlListModule_{Index(form, a)}\">Two tone (Site 1)</label>", form);
        Assert.Contains("Carousel (Site 1)", form);
        Assert.DoesNotContain(">Loader (Site", form);
        await site.Post(url, form, new() { [Selector + Index(form, a)] = $"{a}", [Selector + Index(form, b)] = $"{b}",
            ["CustomCssClassSetting"] = "picked", ["NoInvidualModuleSetting"] = "true", ["btnSave"] = "Save" });

        // The ticked ids are stored joined by semicolons, a before b.
        Assert.Equal($"{a};{b}", site.Query("SELECT SettingValue FROM mp_ModuleSettings WHERE ModuleID = @p0 AND SettingName = 'ModuleLoaderSetting'", view).Single()[0]);
        string again = await site.Get(url);
        Assert.Contains($"checked=\"checked\" value=\"{a}\"", again.Replace($"type=\"checkbox\" name=\"ctl00$mainContent${Selector}{Index(form, a)}\" ", ""));
        string markup = Site.ModuleMarkup(await site.Get($"Default.aspx?pageid={page}"), view);
        // tickedA has sort order 0 and tickedB has 1, so A's image comes first in the view.
        Assert.Matches("tickedA\\.png(.|\\s)*tickedB\\.png", markup);
        Assert.Contains("NivoSliderModule picked", markup);
    }

    [Fact]
    public async Task SavingWithNoneTickedStoresAnEmptyValue()
    {
        int view = site.AddModule(site.NewPage(), Site.CarouselFeature, "Loader", ("ModuleLoaderSetting", "1;2"));
        string url = $"ModuleSettings.aspx?pageid=1&mid={view}";
        string form = await site.Get(url);
        Assert.Contains("checked=\"checked\"", form);
        // No checkbox field is posted at all, and the setting row is kept with an empty value
        // rather than removed.
        await site.Post(url, form, new() { ["btnSave"] = "Save" });
        Assert.Equal("", site.Query("SELECT SettingValue FROM mp_ModuleSettings WHERE ModuleID = @p0 AND SettingName = 'ModuleLoaderSetting'", view).Single()[0]);
    }

    /// <summary>
    /// Finds the checkbox whose value is the module id and returns the number after ddlListModule$.
    /// int.Parse throws if that module is not listed, because the group is then empty.
    /// </summary>
    private static int Index(string form, int module) =>
        int.Parse(System.Text.RegularExpressions.Regex.Match(form, $"ddlListModule\\$(\\d+)\" value=\"{module}\"").Groups[1].Value);
}
