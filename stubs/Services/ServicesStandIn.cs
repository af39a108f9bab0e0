// Stand-in for the POD records API (pod.opendatasoft.com) and the Wikipedia query API: an HTTP server
// on 127.0.0.1 that answers the services' queries from pod.json and wikipedia.json.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Services;

public static class ServicesStandIn
{
    static JObject Load(string name)
        => JObject.Parse(new StreamReader(typeof(ServicesStandIn).Assembly.GetManifestResourceStream("Services." + name)).ReadToEnd());

    // Starts the server on a free port; returns its base address.
    public static string Start()
    {
        JObject pod = Load("pod.json"), wikipedia = Load("wikipedia.json");
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add(url + "/");
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                NameValueCollection query = HttpUtility.ParseQueryString(context.Request.Url.Query);
                string path = context.Request.Url.AbsolutePath;
                JObject answer = path.StartsWith("/api/") ? Pod(pod, query) : Wikipedia(wikipedia, path.Split('/')[1], query);
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(answer.ToString()));
                context.Response.Close();
            }
        });
        return url;
    }

    // q: "field:value" terms joined by " OR "; rows: how many records at most.
    static JObject Pod(JObject data, NameValueCollection query)
    {
        var terms = query["q"].Split(" OR ").Select(term => term.Split(':', 2));
        var records = data[query["dataset"]].Where(record => terms.Any(term => (string)record[term[0]] == term[1])).Take(int.Parse(query["rows"]));
        return new JObject { ["records"] = new JArray(records.Select(fields => new JObject { ["fields"] = fields })) };
    }

    // Prefix search over one language's page titles; each page with its langlink for lllang.
    static JObject Wikipedia(JObject data, string language, NameValueCollection query)
    {
        var pages = new JObject();
        foreach (JToken page in (data[language] ?? new JArray()).Where(p => ((string)p["title"]).StartsWith(query["gpssearch"], StringComparison.OrdinalIgnoreCase))
            .Take(int.Parse(query["gpslimit"])))
        {
            var answer = new JObject { ["title"] = page["title"], ["canonicalurl"] = page["canonicalurl"] };
            if (page["langlinks"][query["lllang"]] is JToken link)
            {
                answer["langlinks"] = new JArray(new JObject { ["lang"] = query["lllang"], ["url"] = link });
            }
            pages[(pages.Count + 1).ToString()] = answer;
        }
        return pages.Count == 0 ? new JObject { ["batchcomplete"] = "" } : new JObject { ["query"] = new JObject { ["pages"] = pages } };
    }
}
