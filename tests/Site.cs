/*
 * A test fixture that launches the site by running start.sh under bash with PORT set, waits until
 * /default.aspx answers 200, and then sends every request through one HttpClient whose cookie
 * container carries the session between calls. Post first loads the page so that its hidden
 * WebForms fields go back with the form. Dispose kills the server's whole process tree.
 */
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Starts the site with ./start.sh on its own port and speaks HTTP to its pages, keeping the session cookie.
/// </summary>
public sealed class Site : IDisposable
{
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    private const int Port = 18180;
    private readonly Process server;
    /// <summary>
    /// Redirects are not followed, so tests can read a redirect's Location header instead of the
    /// target page.
    /// </summary>
    private readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() })
    {
        BaseAddress = new Uri("http://127.0.0.1:" + Port), Timeout = TimeSpan.FromMinutes(2)
    };

    public Site()
    {
        ProcessStartInfo start = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh"));
        start.Environment["PORT"] = Port.ToString();
        server = Process.Start(start)!;
        // Polls once a second for up to three minutes. A failed request is swallowed and retried,
        // and the loop stops early if the script exits.
        for (DateTime end = DateTime.Now.AddMinutes(3); !server.HasExited && DateTime.Now < end; Thread.Sleep(1000))
        {
            try { if (Get("/default.aspx").Result.Status == HttpStatusCode.OK) return; }
            catch (Exception) { }
        }
        Dispose();
        throw new InvalidOperationException("The site did not start");
    }

    private static string FindRoot(string dir) => File.Exists(Path.Combine(dir, "start.sh")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/'))!);

    public static string DataConfig => Path.Combine(Root, "Data.Config");

    public async Task<(HttpStatusCode Status, string Location, string Body)> Get(string path) => Answer(await http.GetAsync(path));

    /// <summary>
    /// Opens the page, then posts it back with its hidden fields and the fields given.
    /// </summary>
    public async Task<(HttpStatusCode Status, string Location, string Body)> Post(string path, params (string, string)[] fields)
    {
        string page = (await Get(path)).Body;
        // Only hidden inputs written with type before name before value are picked up, and their
        // values are HTML-decoded before being posted back.
        Dictionary<string, string> form = Regex.Matches(page, "<input type=\"hidden\"[^>]*?name=\"([^\"]*)\"[^>]*?value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        // Given fields override hidden ones of the same name.
        foreach ((string name, string value) in fields) form[name] = value;
        return Answer(await http.PostAsync(path, new FormUrlEncodedContent(form)));
    }

    private static (HttpStatusCode, string, string) Answer(HttpResponseMessage response) =>
        (response.StatusCode, response.Headers.Location?.ToString() ?? "", response.Content.ReadAsStringAsync().Result);

    public void Dispose()
    {
        server.Kill(true);
        server.WaitForExit();
    }
}

/// <summary>
/// xUnit creates one Site for all classes in this collection and runs them one after another, so
/// they share the server, its session cookie and Data.Config.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
