// Stand-in for the remote cloud data service: the DataLake API,
// /api/{version}/core/{nosql|rdb}/{tenant}/{resource}, with records kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace SynotoServer
{
    public partial class Server
    {
        private static readonly JavaScriptSerializer Json = new JavaScriptSerializer();

        private Reply HandleDataLake(HttpListenerRequest request, string[] segments, byte[] body)
        {
            if (segments.Length < 6 || segments[2] != "core" || (segments[3] != "nosql" && segments[3] != "rdb"))
                return new Reply(404, "no such DataLake resource");
            string basic = Convert.ToBase64String(Encoding.UTF8.GetBytes(_user + ":" + _password));
            if (request.Headers["Authorization"] != "Basic " + basic || request.Headers["X-Api-Key"] != _apiKey)
                return new Reply(401, "credentials or API key refused");
            string accept = request.Headers["Accept"];
            bool csv = segments[3] == "rdb" && accept != null && accept.Contains("text/csv");
            if (segments[3] == "rdb" && accept != null && !accept.Contains("json") && !accept.Contains("*/*") && !csv)
                return new Reply(406, "only JSON or CSV can be returned");

            string key = string.Join("/", segments.Skip(3));
            List<Dictionary<string, object>> records;
            if (!Records.TryGetValue(key, out records))
                Records[key] = records = new List<Dictionary<string, object>>();
            var query = request.QueryString;
            var matches = Filter(query["$filter"]);
            string text = Encoding.UTF8.GetString(body);
            Reply reply;
            switch (request.HttpMethod)
            {
                case "POST":
                    object posted = Json.DeserializeObject(text);
                    var added = query["$bulk"] == "true" && posted is object[]
                        ? ((object[])posted).Cast<Dictionary<string, object>>().ToList()
                        : new List<Dictionary<string, object>> { (Dictionary<string, object>)posted };
                    foreach (var record in added.Where(r => !r.ContainsKey("_date")))
                        record["_date"] = DateTime.UtcNow.ToString("o");
                    records.AddRange(added);
                    reply = new Reply(201, null);
                    break;
                case "GET":
                    IEnumerable<Dictionary<string, object>> found = records.Where(matches);
                    string[] order = (query["$orderby"] ?? "").Split(' ');
                    if (order[0].Length > 0)
                        found = order.Length > 1 && order[1] == "desc"
                            ? found.OrderByDescending(r => Value(r, order[0]), Comparer)
                            : found.OrderBy(r => Value(r, order[0]), Comparer);
                    if (query["$count"] == "true")
                        return Note(new Reply(200, found.Count().ToString()), request);
                    found = found.Skip(int.Parse(query["$skip"] ?? "0"));
                    if (query["$top"] != null)
                        found = found.Take(int.Parse(query["$top"]));
                    reply = csv
                        ? new Reply(200, Csv(found.ToArray(), request.Headers["X-Doublequote"] == "true"), "text/csv; charset=utf-8")
                        : new Reply(200, Json.Serialize(found.ToArray()), "application/json; charset=utf-8");
                    break;
                case "PUT":
                    if (records.Count == 0)
                        return Note(new Reply(404, "no records under " + key), request);
                    var fields = (Dictionary<string, object>)Json.DeserializeObject(text);
                    foreach (var record in records)
                        foreach (var field in fields)
                            record[field.Key] = field.Value;
                    reply = new Reply(204, null);
                    break;
                case "DELETE":
                    records.RemoveAll(r => matches(r));
                    reply = new Reply(204, null);
                    break;
                default:
                    reply = new Reply(405, "method not allowed");
                    break;
            }
            return Note(reply, request);
        }

        private static Reply Note(Reply reply, HttpListenerRequest request)
        {
            if (request.Headers["X-Doublequote"] != null)
                reply.Note = " X-Doublequote=" + request.Headers["X-Doublequote"];
            return reply;
        }

        /// <summary>
        /// A line of the field names in the order they first appear, then one line per record;
        /// quoted fields are wrapped in double quotes, a quote inside doubled.
        /// </summary>
        private static string Csv(Dictionary<string, object>[] records, bool quoted)
        {
            var names = records.SelectMany(r => r.Keys).Distinct().ToList();
            Func<IEnumerable<string>, string> line = fields =>
                string.Join(",", fields.Select(f => quoted ? "\"" + f.Replace("\"", "\"\"") + "\"" : f));
            var lines = new[] { line(names) }.Concat(records.Select(r => line(names.Select(n => AsText(Value(r, n))))));
            return string.Join("\n", lines);
        }

        private static object Value(Dictionary<string, object> record, string field)
        {
            object value;
            return record.TryGetValue(field, out value) ? value : null;
        }

        /// <summary>Numbers compare as numbers, anything else as its text.</summary>
        private static readonly IComparer<object> Comparer = Comparer<object>.Create((a, b) =>
        {
            double x, y;
            if (AsNumber(a, out x) && AsNumber(b, out y))
                return x.CompareTo(y);
            return string.CompareOrdinal(AsText(a), AsText(b));
        });

        private static bool AsNumber(object value, out double number)
        {
            number = 0;
            return value != null && !(value is bool) &&
                double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private static string AsText(object value)
        {
            return value is bool ? value.ToString().ToLowerInvariant() : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "$filter": "field op value" joined by "and"; op is eq, ne, gt, ge, lt or le; the value is
        /// a number, true/false, or text (bare or in single quotes).
        /// </summary>
        private static Func<Dictionary<string, object>, bool> Filter(string filter)
        {
            if (string.IsNullOrEmpty(filter))
                return r => true;
            var terms = filter.Split(new[] { " and " }, StringSplitOptions.RemoveEmptyEntries).Select(term =>
            {
                string[] parts = term.Trim().Split(new[] { ' ' }, 3);
                if (parts.Length != 3)
                    throw new ArgumentException("bad $filter term: " + term);
                string field = parts[0], op = parts[1], text = parts[2].Trim();
                object wanted = text.StartsWith("'") && text.EndsWith("'") && text.Length > 1 ? text.Substring(1, text.Length - 2) : text;
                Func<int, bool> test;
                switch (op)
                {
                    case "eq": test = c => c == 0; break;
                    case "ne": test = c => c != 0; break;
                    case "gt": test = c => c > 0; break;
                    case "ge": test = c => c >= 0; break;
                    case "lt": test = c => c < 0; break;
                    case "le": test = c => c <= 0; break;
                    default: throw new ArgumentException("bad $filter operator: " + op);
                }
                return (Func<Dictionary<string, object>, bool>)(r => test(Comparer.Compare(Value(r, field), wanted)));
            }).ToList();
            return r => terms.All(t => t(r));
        }
    }
}
