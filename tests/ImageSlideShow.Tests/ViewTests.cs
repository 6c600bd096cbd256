/*
 * Renders pages that hold carousel, fade and Nivo slider modules and checks each module's slice of
 * the HTML, cut out with Site.ModuleMarkup. The checks cover its images, their order, its
 * settings, and the scripts and styles it adds to the page. Images are seeded straight into the
 * database, and AddImage makes each file name the image name plus .png, so the checks match on
 * name.png.
 */
using Xunit;

namespace ImageSlideShow.Tests;

[Collection("site")]
public class ViewTests(Site site)
{
    [Fact]
    public async Task HomePageShowsTheThreeViewsWithTheSeededImages()
    {
        // Modules 1 to 4 and their seed images are not created by these tests; they are already
        // there when the site starts.
        string home = await site.Get("");
        Assert.Contains("seed1.png", Site.ModuleMarkup(home, 1));
        Assert.Contains("seed2.png", Site.ModuleMarkup(home, 2));
        Assert.Contains("imgWrapper", Site.ModuleMarkup(home, 3));
        Assert.Contains("<div id=\"slider\" class=\"nivoSlider\">", Site.ModuleMarkup(home, 4));
    }

    [Fact]
    public async Task CarouselShowsItsShownImagesInOrderWithItsSettings()
    {
        int page = site.NewPage();
        // Each stored setting maps to something visible: the CSS class setting to the module
        // class, the carousel CSS setting to the jcarousel-skin- class, ShowImageWrapSetting to
        // imgWrapper, the two callback names to the callback options and functions, and
        // AutoSetting and WrapSetting to auto and wrap.
        int module = site.AddModule(page, Site.CarouselFeature, "Carousel",
            ("CustomCssClassSetting", "extra"), ("CustomCssCarouselSetting", "ie7"), ("ShowImageWrapSetting", "true"),
            ("ItemVisibleInCallbackSetting", "showIn"), ("ItemVisibleOutCallbackSetting", "showOut"), ("AutoSetting", "3"), ("WrapSetting", "last"));
        // The rows are inserted out of order, so the view must sort them by SortOrder (first is 0,
        // second is 2) and leave out the IsShow=false row.
        site.AddImage(module, "second", 2, target: "_blank");
        site.AddImage(module, "hidden", 1, isShow: false);
        site.AddImage(module, "first", 0);

        string html = await site.Get($"Default.aspx?pageid={page}");
        string view = Site.ModuleMarkup(html, module);
        Assert.StartsWith($"class=\"module{module} ImageSlideShowModule extra\"", view);
        Assert.Contains("class=\"jcarousel-skin-ie7\"", view);
        Assert.Contains("class=\"imgWrapper\"", view);
        Assert.Matches("<li><a href='http://localhost/first' target='_self'><img src='/Data/ImageSlideShow/first.png' alt='first' /></a></li>\\s*"
            + "<li><a href='http://localhost/second' target='_blank'><img src='/Data/ImageSlideShow/second.png' alt='second' /></a></li>", view);
        Assert.DoesNotContain("hidden", view);
        // A callback setting value such as showIn becomes showInBeforeAnimation and
        // showInAfterAnimation in the options.
        Assert.Contains("jcarousel({vertical:false,rtl:false,start:1,offset:1,size:0,scroll:1,animation:200,easing:'',auto:3,wrap:'last',"
            + "itemVisibleInCallback:{onBeforeAnimation:showInBeforeAnimation,onAfterAnimation:showInAfterAnimation},"
            + "itemVisibleOutCallback:{onBeforeAnimation:showOutBeforeAnimation,onAfterAnimation:showOutAfterAnimation}})", view);
        // The Edit link carries the page and module ids, with & encoded as &amp;.
        Assert.Contains($"ImageSlideShowEdit.aspx?pageid={page}&amp;mid={module}\">Edit</a>", view);
        Assert.Contains("function showInBeforeAnimation(", html);
        // The callback functions sit outside the module's slice, so they are searched for in the
        // whole page; the out-callback scopes its selector by the module's class.
        Assert.Contains($"function showOutBeforeAnimation(carousel, item, idx, state) {{if (state == 'init') return;$('.module{module} .imgWrapper')", html);
    }

    [Fact]
    public async Task FadeShowWithoutWrapperOrCallbacksFallsBackToTheTangoSkin()
    {
        int page = site.NewPage();
        // An empty CustomCssCarouselSetting falls back to the tango skin. With no wrapper or
        // callback settings, neither the wrapper nor any script function appears anywhere on the
        // page.
        int module = site.AddModule(page, Site.FadeFeature, "Fade", ("CustomCssCarouselSetting", ""));
        site.AddImage(module, "only", 0);

        string html = await site.Get($"Default.aspx?pageid={page}");
        string view = Site.ModuleMarkup(html, module);
        Assert.StartsWith($"class=\"module{module} ImageFadeShowModule\"", view);
        Assert.Contains("class=\"jcarousel-skin-tango\"", view);
        Assert.Contains("<img src='/Data/ImageSlideShow/only.png' alt='only' />", view);
        Assert.DoesNotContain("imgWrapper", view);
        Assert.DoesNotContain("Callback", view);
        Assert.DoesNotContain("function ", html);
        Assert.Contains($"ImageSlideShowEdit.aspx?pageid={page}&amp;mid={module}\">Edit</a>", view);
    }

    [Fact]
    public async Task NivoSliderShowsItsImagesWithItsStylesAndOnePluginInclude()
    {
        int page = site.NewPage();
        int module = site.AddModule(page, Site.NivoFeature, "Nivo", ("CustomCssClassSetting", "wide"));
        // A second Nivo module on the same page checks that the plugin script is still included
        // only once.
        int other = site.AddModule(page, Site.NivoFeature, "Nivo two");
        // Sort orders 5 and 1 plus a hidden 2 must render early, then late, and never off.
        site.AddImage(module, "late", 5);
        site.AddImage(module, "early", 1);
        site.AddImage(module, "off", 2, isShow: false);

        string html = await site.Get($"Default.aspx?pageid={page}");
        string view = Site.ModuleMarkup(html, module);
        Assert.StartsWith($"class=\"module{module} NivoSliderModule wide\"", view);
        Assert.Matches("<div id=\"slider\" class=\"nivoSlider\">\\s*<a href='http://localhost/early' target='_self'><img src='/Data/ImageSlideShow/early.png' alt='early' /></a>\\s*"
            + "<a href='http://localhost/late' target='_self'><img src='/Data/ImageSlideShow/late.png' alt='late' /></a>\\s*</div>", view);
        Assert.DoesNotContain("off.png", view);
        // Only the text before </head> is searched, so the stylesheet links must sit in the head.
        string head = html.Substring(0, html.IndexOf("</head>"));
        Assert.Contains("<link href=\"/Data/style/nivoslider/nivo-slider.css\" type=\"text/css\" rel=\"stylesheet\" />", head);
        Assert.Contains("<link href=\"/Data/style/nivoslider/nivo/default.css\" type=\"text/css\" rel=\"stylesheet\" />", head);
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(html, "<script src=\"/ClientScript/jqmojo/jquery.nivo.slider.js\""));
        Assert.Contains("$('#slider').nivoSlider({effect: 'random'", html);
        Assert.Contains($"ImageSlideShowEdit.aspx?pageid={page}&amp;mid={other}\">Edit</a>", html);
        // Get asserts success, so each referenced script and stylesheet must actually be served.
        foreach (string file in new[] { "ClientScript/jquery.min.js", "ClientScript/jqmojo/jquery.nivo.slider.js", "Data/style/nivoslider/nivo/default.css" })
            await site.Get(file);
    }

    [Fact]
    public async Task EachViewShowsTheImagesOfTheListedModulesInsteadOfItsOwn()
    {
        int page = site.NewPage();
        int a = site.AddModule(site.NewPage(), Site.CarouselFeature, "A");
        int b = site.AddModule(site.NewPage(), Site.CarouselFeature, "B");
        site.AddImage(a, "fromA", 1);
        site.AddImage(b, "fromB", 0);
        // ModuleLoaderSetting lists module ids separated by semicolons, and the non-numeric x does
        // not stop a and b from showing.
        int both = site.AddModule(page, Site.CarouselFeature, "Both", ("NoInvidualModuleSetting", "true"), ("ModuleLoaderSetting", $"{a};x;{b}"));
        int one = site.AddModule(page, Site.FadeFeature, "One", ("NoInvidualModuleSetting", "true"), ("ModuleLoaderSetting", $"{a}"));
        int none = site.AddModule(page, Site.NivoFeature, "None", ("NoInvidualModuleSetting", "true"));
        int own = site.AddModule(page, Site.NivoFeature, "Own", ("ModuleLoaderSetting", $"{a}"));
        foreach (int module in new[] { both, one, none, own }) site.AddImage(module, "own" + module, 0);

        string html = await site.Get($"Default.aspx?pageid={page}");
        // fromB has sort order 0 and fromA has 1, so the listed images are ordered by SortOrder
        // across modules, not by their place in the list.
        Assert.Matches("fromB\\.png.*\\s*.*fromA\\.png", Site.ModuleMarkup(html, both));
        Assert.DoesNotContain("own", Site.ModuleMarkup(html, both));
        Assert.Contains("fromA.png", Site.ModuleMarkup(html, one));
        Assert.DoesNotContain("fromB", Site.ModuleMarkup(html, one));
        // With NoInvidualModuleSetting on but no list, no images are shown, not even the module's
        // own.
        Assert.DoesNotContain("<img", Site.ModuleMarkup(html, none));
        // Without NoInvidualModuleSetting the list is ignored and the module shows its own images.
        Assert.Contains($"own{own}.png", Site.ModuleMarkup(html, own));
        Assert.DoesNotContain("fromA", Site.ModuleMarkup(html, own));
    }
}
