// Stand-in for an iPos point-of-sale server: serves over HTTP, as JSON, the documents and lines
// given in a data file, for the iPosLib client.
// Usage: iPosServer <port> <data.json>, where data.json is
//   { "documents": [ { "_id": ..., "group": POS group, "exported": bool, other DocInfo fields } ],
//     "lines": { "<document _id>": [ LineInfo fields ] } }
// GET /toexport/<group>[/<definition remote_id>]: the documents of the group not yet exported.
// GET /document/<_id>/lines: one document's lines.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

class iPosServer
{
    static void Main(string[] args)
    {
        JsonNode data = JsonNode.Parse(File.ReadAllText(args[1]));
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("iPos server stand-in listening on 127.0.0.1:" + args[0]);
        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            string[] path = ctx.Request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            JsonArray answer = null;
            if (path[0] == "toexport" && path.Length >= 2)
                answer = new JsonArray(data["documents"].AsArray()
                    .Where(d => (string)d["group"] == path[1] && !(bool)(d["exported"] ?? false)
                        && (path.Length < 3 || d["definition"]?["remote_id"]?.ToString() == path[2]))
                    .Select(d => d.DeepClone()).ToArray());
            else if (path[0] == "document" && path.Length == 3 && path[2] == "lines")
                answer = (JsonArray)(data["lines"]?[path[1]]?.DeepClone() ?? new JsonArray());
            byte[] body = Encoding.UTF8.GetBytes(answer?.ToJsonString() ?? "not found");
            ctx.Response.StatusCode = answer == null ? 404 : 200;
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }
}
