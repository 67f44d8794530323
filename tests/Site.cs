using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;
using Npgsql;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SCRAP_WEB.Tests;

// The site started by host/start.sh (127.0.0.1:8080), its database and its mailbox.
static class Site
{
    public static readonly HttpClient Http = new() { BaseAddress = new Uri("http://127.0.0.1:8080/") };
    const string MailDir = "/tmp/scrap_web/mail/new";

    public static string Get(string path)
    {
        HttpResponseMessage response = Http.GetAsync(path).Result;
        Assert.Equal(System.Net.HttpStatusCode.OK, response.StatusCode);
        return response.Content.ReadAsStringAsync().Result;
    }

    // A page method, called as the page's script calls it: POST /Page.aspx/method with JSON.
    public static string Call(string page, string method, object args)
    {
        HttpResponseMessage response = Http.PostAsJsonAsync($"{page}.aspx/{method}", args).Result;
        string body = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, body);
        // Page methods wrap their return value in a JSON object under 'd'; the answers read here
        // are strings.
        return JsonDocument.Parse(body).RootElement.GetProperty("d").GetString();
    }

    // A page method call that the site answers with an error: its message.
    public static string Fails(string page, string method, object args)
    {
        HttpResponseMessage response = Http.PostAsJsonAsync($"{page}.aspx/{method}", args).Result;
        Assert.False(response.IsSuccessStatusCode);
        // A failed page method answers a JSON object whose Message holds the error text.
        return JsonDocument.Parse(response.Content.ReadAsStringAsync().Result).RootElement.GetProperty("Message").GetString();
    }

    /// <summary>
    /// Result sets come back as XML whose rows are the Table elements under the root.
    /// </summary>
    public static List<XElement> Rows(string xml) => XDocument.Parse(xml).Root.Elements("Table").ToList();

    public static string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

    public static string[] Options(string html, string id)
    {
        // Controls in the master page's MainContent carry ids prefixed ctl00_MainContent_. The
        // slice ends at the first </select> after the id, and each option's text is taken from
        // between its '>' and '</option>'.
        int start = html.IndexOf($"id=\"ctl00_MainContent_{id}\"", StringComparison.Ordinal);
        string select = html[start..html.IndexOf("</select>", start, StringComparison.Ordinal)];
        return select.Split("<option").Skip(1).Select(o => o[(o.IndexOf('>') + 1)..o.IndexOf("</option>")]).ToArray();
    }

    public static object Scalar(string sql)
    {
        // Each call opens and closes its own connection. ExecuteScalar runs every statement in the
        // text and returns the first column of the first row, or null.
        using var conn = new NpgsqlConnection("Host=/var/run/postgresql;Username=root;Database=scrap");
        conn.Open();
        return new NpgsqlCommand(sql, conn).ExecuteScalar();
    }

    public static void Exec(string sql) => Scalar(sql);

    /// <summary>
    /// Mails in write order, each given by its first 'To: ' line; with no directory there are no
    /// mails.
    /// </summary>
    public static string[] MailsTo() =>
        Directory.Exists(MailDir)
            ? Directory.GetFiles(MailDir).OrderBy(File.GetLastWriteTimeUtc)
                .Select(f => File.ReadAllLines(f).First(l => l.StartsWith("To: "))[4..]).ToArray()
            : Array.Empty<string>();

    public static void ClearMail()
    {
        if (Directory.Exists(MailDir))
            foreach (string f in Directory.GetFiles(MailDir))
                File.Delete(f);
    }
}
