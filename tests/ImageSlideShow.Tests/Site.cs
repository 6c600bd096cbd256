/*
 * Runs one private copy of the built site for a whole test collection. The constructor copies the
 * site to a temporary Root, starts serve.sh on a free loopback port and waits until the home page
 * answers; Dispose stops the server and deletes the copy. Tests drive the site with Get and Post,
 * which fail the test on any non-success status. They seed and inspect its SQLite database
 * directly with Query, AddModule and AddImage, and build and measure PNG files with Png and
 * PngSize.
 */
using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

namespace ImageSlideShow.Tests;

/// <summary>
/// Each test class marked [Collection("site")] receives this same Site instance, which xUnit
/// creates once for the collection.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>A copy of build/site served by serve.sh on a free loopback port, driven over HTTP as a browser would.</summary>
public sealed class Site : IDisposable
{
    public const string CarouselFeature = "0cd581ae-2832-4292-82d1-cb537552243b";
    public const string FadeFeature = "7d3a5f61-2e4b-4c8d-9a1f-3b6e8c2d4f10";
    public const string NivoFeature = "2b9c4e7a-6f1d-4a3b-8e5c-9d0f1a2b3c4d";
    private readonly Process server;
    /// <summary>
    /// NewPage pre-increments this, so the first page id handed out is 101.
    /// </summary>
    private int nextPage = 100;
    public readonly string Root = Path.Combine(Path.GetTempPath(), "slideshow-test-" + Guid.NewGuid().ToString("N"));
    public readonly HttpClient Http;

    public Site()
    {
        string repo = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(repo, "serve.sh"))) repo = Path.GetDirectoryName(repo);
        Process.Start("cp", new[] { "-r", Path.Combine(repo, "build", "site"), Root }).WaitForExit();
        // Every file copied into App_Data is removed, so the served copy starts without the copied
        // database files.
        foreach (string db in Directory.GetFiles(Path.Combine(Root, "App_Data"))) File.Delete(db);
        // Binding to port 0 lets the OS choose a free port; the port is read and then released for
        // the server to take.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // setsid starts the script in its own session, so Dispose can signal its whole process
        // group. Both output streams are redirected and read asynchronously, so the pipes keep
        // draining while the server runs.
        var start = new ProcessStartInfo("setsid", new[] { "bash", Path.Combine(repo, "serve.sh") }) { RedirectStandardError = true, RedirectStandardOutput = true };
        start.Environment["SITE"] = Root;
        start.Environment["PORT"] = port.ToString();
        server = Process.Start(start);
        server.BeginErrorReadLine();
        server.BeginOutputReadLine();
        Http = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromMinutes(3) };
        // Polls every 500 ms for up to 120 tries, about a minute. A refused connection comes out
        // of .Result as an AggregateException and simply leads to another try.
        for (int i = 0; i < 120; i++)
        {
            try { if (Http.GetAsync("").Result.StatusCode == HttpStatusCode.OK) return; }
            catch (AggregateException) { }
            Thread.Sleep(500);
        }
        throw new TimeoutException("the site did not start");
    }

    public void Dispose()
    {
        // The minus before the id sends TERM to the process group with that id, which reaches the
        // processes serve.sh started as well as the script itself.
        Process.Start("kill", new[] { "-TERM", "--", "-" + server.Id }).WaitForExit();
        server.WaitForExit(10000);
        Directory.Delete(Root, true);
    }

    public async Task<string> Get(string url)
    {
        HttpResponseMessage response = await Http.GetAsync(url);
        string html = await response.Content.ReadAsStringAsync();
        // The HTML is the assertion message, so a server error page shows up in the failing test's
        // output.
        Assert.True(response.IsSuccessStatusCode, html);
        return html;
    }

    /// <summary>Posts the page's form back with its hidden fields and the given fields (names without the content prefix, but for __ fields).</summary>
    public async Task<string> Post(string url, string page, Dictionary<string, string> fields, string fileField = null, string fileName = "", byte[] file = null)
    {
        var values = new Dictionary<string, string>();
        // Copies every hidden input as the page rendered it, entity-decoded, so the page's state
        // fields are posted back; the given fields then override them. The pattern only matches
        // inputs whose attributes are written as type, name, id, value in that order.
        foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\""))
            values[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
        foreach (var field in fields) values[field.Key.StartsWith("__") ? field.Key : "ctl00$mainContent$" + field.Key] = field.Value;
        var form = new MultipartFormDataContent();
        foreach (var value in values) form.Add(new StringContent(value.Value), value.Key);
        if (fileField != null)
        {
            var content = new ByteArrayContent(file ?? Array.Empty<byte>());
            // Name and file name are quoted by hand, and a null file is sent as a part with zero
            // bytes.
            content.Headers.ContentDisposition = new("form-data") { Name = "\"ctl00$mainContent$" + fileField + "\"", FileName = "\"" + fileName + "\"" };
            form.Add(content);
        }
        HttpResponseMessage response = await Http.PostAsync(url, form);
        string html = await response.Content.ReadAsStringAsync();
        Assert.True(response.IsSuccessStatusCode, html);
        return html;
    }

    public List<object[]> Query(string sql, params object[] values)
    {
        // Opens a new connection to App_Data/imageslideshow.db on each call. Values bind to @p0,
        // @p1 and so on by position, and statements that return no rows give an empty list.
        using var connection = new SqliteConnection("Data Source=" + Path.Combine(Root, "App_Data", "imageslideshow.db"));
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
        using var reader = command.ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    /// <summary>
    /// Only hands out increasing numbers; it inserts no page row.
    /// </summary>
    public int NewPage() => Interlocked.Increment(ref nextPage);

    /// <summary>Adds a module of the feature to the page with stored settings; returns its id.</summary>
    public int AddModule(int pageId, string feature, string title, params (string Name, string Value)[] settings)
    {
        // The INSERT ... SELECT takes ModuleDefID from the definition whose Guid equals feature,
        // and last_insert_rowid in the same command returns the new id. If no definition matches,
        // nothing is inserted and the fresh connection reports 0.
        int id = Convert.ToInt32(Query("INSERT INTO mp_Modules (SiteID, PageID, ModuleDefID, ModuleTitle, Guid, SortOrder)"
            + " SELECT 1, @p0, ModuleDefID, @p1, @p2, 0 FROM mp_ModuleDefinitions WHERE Guid = @p3; SELECT last_insert_rowid()",
            pageId, title, Guid.NewGuid().ToString(), feature)[0][0]);
        foreach (var (name, value) in settings)
            Query("INSERT INTO mp_ModuleSettings (ModuleID, SettingName, SettingValue) VALUES (@p0, @p1, @p2)", id, name, value);
        return id;
    }

    public void AddImage(int moduleId, string name, int sortOrder, bool isShow = true, string target = "_self") =>
        Query("INSERT INTO ud_ImageSlideShow (Guid, ModuleID, CategoryID, Name, Url, Link, LinkTarget, IsShow, SortOrder)"
            + " VALUES (@p0, @p1, 0, @p2, @p2 || '.png', 'http://localhost/' || @p2, @p3, @p4, @p5)",
            Guid.NewGuid().ToString(), moduleId, name, target, isShow ? 1 : 0, sortOrder);

    /// <summary>The markup of one module's view on a page.</summary>
    public static string ModuleMarkup(string page, int moduleId)
    {
        // The trailing space keeps module1 from matching module10. The slice runs to the next
        // Delete module text after the start; if that text is missing, the negative length makes
        // Substring throw.
        int start = page.IndexOf($"class=\"module{moduleId} ");
        Assert.True(start >= 0, page);
        int end = page.IndexOf("Delete module", start);
        return page.Substring(start, end - start);
    }

    /// <summary>A PNG image of that size in one colour.</summary>
    public static byte[] Png(int width, int height)
    {
        // Each scanline is one filter byte 0 followed by width*3 colour bytes, which matches bit
        // depth 8 and colour type 2 (RGB) in IHDR. For width 2 a row is 7 bytes, with filter bytes
        // at i = 0, 7, 14; every other byte is 0, 90 or 180 depending on i mod 3.
        var raw = new byte[(width * 3 + 1) * height];
        for (int i = 0; i < raw.Length; i++) raw[i] = i % (width * 3 + 1) == 0 ? (byte)0 : (byte)(i % 3 * 90);
        var compressed = new MemoryStream();
        // The zlib stream is disposed before ToArray so its final block is written, and leaveOpen
        // keeps the compressed stream readable.
        using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true)) zlib.Write(raw);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", [.. BigEndian(width), .. BigEndian(height), 8, 2, 0, 0, 0]);
        Chunk(png, "IDAT", compressed.ToArray());
        Chunk(png, "IEND", []);
        return png.ToArray();
    }

    private static byte[] BigEndian(int value) => [(byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value];

    private static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] body = [.. Encoding.ASCII.GetBytes(type), .. data];
        // Computes the CRC-32 that PNG requires over the chunk type and data, using the reflected
        // 0xEDB88320 polynomial; the length field written below counts the data only.
        uint crc = 0xFFFFFFFF;
        foreach (byte b in body)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
        }
        png.Write(BigEndian(data.Length));
        png.Write(body);
        png.Write(BigEndian((int)~crc));
    }

    /// <summary>Width x height read from a PNG file's header.</summary>
    public string PngSize(string file)
    {
        byte[] header = File.ReadAllBytes(Path.Combine(Root, "Data", "ImageSlideShow", file));
        // Width sits at bytes 16 to 19 and height at 20 to 23, both big-endian, after the 8-byte
        // signature, the 4-byte IHDR length and the 4-byte type.
        int Read(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
        return $"{Read(16)}x{Read(20)}";
    }
}
