/*
 * Runs the site once for all tests and gives them database access and a browser-like HTTP client.
 * Site starts start.sh on a new database file in a temp folder and waits until the home page
 * answers. Tests reach it through the "site" collection fixture and write rows directly with Sql
 * and Id. Browser keeps cookies per instance, follows redirects and records where it ended. It
 * posts forms, including Web Forms postbacks that copy the page's hidden state fields, and fails
 * on a server error.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

/// <summary>
/// Starts the site through start.sh on a fresh database file, once for all tests, and stops it at the end.
/// </summary>
public sealed class Site : IDisposable
{
    public const string Url = "http://127.0.0.1:8080";
    /// <summary>
    /// Four levels above the test binaries' folder, where start.sh and the web folder are expected.
    /// </summary>
    public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
    readonly Process process;
    /// <summary>
    /// Each run gets its own temp folder, so the database starts empty and is removed by Dispose.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("shop-test").FullName;
    public string DbFile => Path.Combine(dir, "shop.db");

    public Site()
    {
        // setsid starts the script in a new session whose group id is this process id, so Dispose
        // can signal the whole group.
        var info = new ProcessStartInfo("setsid", "bash " + Path.Combine(Root, "start.sh"))
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        // The script receives the database path through SHOP_DB.
        info.Environment["SHOP_DB"] = DbFile;
        process = Process.Start(info);
        var log = new StringBuilder();
        // The output and error events can fire on different threads, so both lock the shared log.
        process.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
        process.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };
        // Tries up to 120 times, one second apart; a refused connection surfaces as
        // AggregateException from .Result and counts as not ready.
        for (int i = 0; i < 120; i++)
        {
            try
            {
                if (http.GetAsync(Url + "/Default.aspx").Result.IsSuccessStatusCode) return;
            }
            catch (AggregateException) { }
            // Stops waiting once the script has exited, since the site can no longer come up.
            if (process.HasExited) break;
            Thread.Sleep(1000);
        }
        // Cleans up before failing and includes the script's output in the error.
        Dispose();
        throw new Exception("the site did not start:\n" + log);
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            // The negative id sends TERM to every process in the script's group, not just bash.
            Process.Start("kill", "-TERM -- -" + process.Id).WaitForExit();
            process.WaitForExit(10000);
        }
        Directory.Delete(dir, true);
    }

    SqliteConnection Open()
    {
        // Default Timeout gives each command up to 30 seconds, which covers the database file
        // being busy while the site uses it.
        var con = new SqliteConnection("Data Source=" + DbFile + ";Default Timeout=30");
        con.Open();
        return con;
    }

    /// <summary>Runs SQL on the stand-in's data file; returns the first value (for an insert, the new row's id).</summary>
    public object Sql(string sql, params object[] values)
    {
        using var con = Open();
        using var cmd = con.CreateCommand();
        // For an insert, the appended query makes the scalar result the new row id; for a
        // multi-row insert that is the last row's id.
        cmd.CommandText = sql + (sql.TrimStart().StartsWith("insert", StringComparison.OrdinalIgnoreCase) ? "; select last_insert_rowid()" : "");
        // Values bind by position to @0, @1 and so on; null is sent as DBNull.
        for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@" + i, values[i] ?? DBNull.Value);
        var value = cmd.ExecuteScalar();
        // SQLite integers come back as long and are narrowed to int; other values are returned
        // unchanged.
        return value is long l ? (int)l : value;
    }

    /// <summary>
    /// Convert.ToInt32 also accepts a numeric string or a double result.
    /// </summary>
    public int Id(string sql, params object[] values) => Convert.ToInt32(Sql(sql, values));
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>A browser session: cookies, redirects, forms and Web Forms postbacks.</summary>
public sealed class Browser
{
    readonly HttpClient http;
    public string LastUrl { get; private set; }

    public Browser()
    {
        // Each Browser has its own cookie container, so sessions and carts are never shared
        // between instances.
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromSeconds(120) };
    }

    public string Get(string path, string referer = null)
    {
        var req = new HttpRequestMessage(HttpMethod.Get, Site.Url + path);
        if (referer != null) req.Headers.Referrer = new Uri(Site.Url + referer);
        return Send(req);
    }

    public string Post(string path, IDictionary<string, string> fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, Site.Url + path) { Content = new FormUrlEncodedContent(fields) });

    /// <summary>Posts the page's hidden state fields with the given ones, as a click on a server button.</summary>
    public string PostBack(string path, string page, IDictionary<string, string> fields, (string name, string file, byte[] data)? upload = null)
    {
        var all = new Dictionary<string, string>();
        // Copies hidden fields named with a double underscore whose id matches their name, such as
        // the view state, decoding their HTML entities.
        foreach (Match m in Regex.Matches(page, "name=\"(__\\w+)\" id=\"\\1\" value=\"([^\"]*)\""))
            all[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
        // Given fields replace copied ones with the same name.
        foreach (var f in fields) all[f.Key] = f.Value;
        if (upload == null) return Post(path, all);
        // With a file, everything is sent as multipart form data and the file is added under its
        // field name.
        var content = new MultipartFormDataContent();
        foreach (var f in all) content.Add(new StringContent(f.Value), f.Key);
        content.Add(new ByteArrayContent(upload.Value.data), upload.Value.name, upload.Value.file);
        return Send(new HttpRequestMessage(HttpMethod.Post, Site.Url + path) { Content = content });
    }

    string Send(HttpRequestMessage req)
    {
        var res = http.Send(req);
        // The handler follows redirects, so this is the final URL, not the one requested.
        LastUrl = res.RequestMessage.RequestUri.PathAndQuery;
        var body = res.Content.ReadAsStringAsync().Result;
        // Only a 500 throws; other error statuses return their body for the test to inspect.
        if (res.StatusCode == HttpStatusCode.InternalServerError) throw new Exception("server error at " + LastUrl + ":\n" + body);
        return body;
    }

    public static Dictionary<string, string> Form(params string[] pairs)
    {
        var d = new Dictionary<string, string>();
        // Reads names and values in alternating order; a repeated name keeps its last value, and
        // an odd count throws on the missing value.
        for (int i = 0; i < pairs.Length; i += 2) d[pairs[i]] = pairs[i + 1];
        return d;
    }
}
