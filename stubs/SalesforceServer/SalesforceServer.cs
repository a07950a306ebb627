// Stands in for Salesforce's Partner SOAP API v37.0, which can't be had here: serves on loopback
// only the calls that SforceService makes (login, logout, describeGlobal, describeSObject, query,
// queryMore), working on the users and objects it loads from an org file such as org.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace SalesforceServer {
    public class Org {
        public List<User> Users;
        public int BatchSize;
        public List<SObjectData> Objects;
    }

    public class User {
        public string UserName, Password, Token;
    }

    public class SObjectData {
        public string Name;
        public bool Queryable;
        public List<FieldData> Fields;
        public List<Dictionary<string, string>> Records;
    }

    public class FieldData {
        public string Name, Type;
    }

    public class SoapFault : Exception {
        public string Code;
        public SoapFault(string code, string message) : base(code + ": " + message) { Code = code; }
    }

    public class SalesforceServer : IDisposable {
        static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Xsi = "http://www.w3.org/2001/XMLSchema-instance";
        static readonly XNamespace P = "urn:partner.soap.sforce.com";
        static readonly XNamespace Sf = "urn:sobject.partner.soap.sforce.com";

        readonly Org _org;
        readonly HttpListener _listener = new HttpListener();
        readonly HashSet<string> _sessions = new HashSet<string>();
        readonly Dictionary<string, Tuple<SObjectData, FieldData[], int>> _locators = new Dictionary<string, Tuple<SObjectData, FieldData[], int>>();

        public SalesforceServer(string prefix, string orgFile) {
            _org = JsonConvert.DeserializeObject<Org>(File.ReadAllText(orgFile));
            _listener.Prefixes.Add(prefix);
        }

        public void Start() {
            _listener.Start();
            new Thread(() => {
                while (_listener.IsListening) {
                    try { Handle(_listener.GetContext()); } catch (HttpListenerException) { } catch (ObjectDisposedException) { }
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() { _listener.Close(); }

        void Handle(HttpListenerContext context) {
            XElement answer;
            int status = 200;
            try {
                var envelope = XDocument.Load(context.Request.InputStream).Root;
                var call = envelope.Element(Env + "Body").Elements().First();
                var sessionId = (string)envelope.Descendants().FirstOrDefault(e => e.Name.LocalName == "sessionId");
                answer = new XElement(P + call.Name.LocalName + "Response", new XAttribute("xmlns", P.NamespaceName),
                    Answer(call, sessionId, context.Request.Url));
            } catch (SoapFault fault) {
                status = 500;
                answer = new XElement(Env + "Fault", new XElement("faultcode", fault.Code), new XElement("faultstring", fault.Message));
            }
            var body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Env + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soapenv", Env.NamespaceName), new XAttribute(XNamespace.Xmlns + "xsi", Xsi.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "sf", Sf.NamespaceName), new XElement(Env + "Body", answer))).ToString(SaveOptions.DisableFormatting));
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        XElement Answer(XElement call, string sessionId, Uri url) {
            string Arg(string name) { return (string)call.Elements().FirstOrDefault(e => e.Name.LocalName == name); }
            if (call.Name.LocalName == "login") {
                if (!_org.Users.Any(u => u.UserName == Arg("username") && u.Password + u.Token == Arg("password"))) {
                    throw new SoapFault("INVALID_LOGIN", "Invalid username, password, security token; or user locked out.");
                }
                var session = Guid.NewGuid().ToString("N");
                _sessions.Add(session);
                // serverUrl is the URL the login came in on, so later calls return to this same
                // server. Salesforce instead returns the org's own instance endpoint.
                return Result(new XElement(P + "serverUrl", url.GetLeftPart(UriPartial.Path)), new XElement(P + "sessionId", session));
            }
            if (sessionId == null || !_sessions.Contains(sessionId)) {
                throw new SoapFault("INVALID_SESSION_ID", "Invalid Session ID found in SessionHeader: Illegal Session");
            }
            switch (call.Name.LocalName) {
                case "logout":
                    _sessions.Remove(sessionId);
                    return null;
                case "describeGlobal":
                    // Each object is described only by name and queryable, while Salesforce sends
                    // many more attributes per object.
                    return Result(_org.Objects.Select(o => new XElement(P + "sobjects",
                        new XElement(P + "name", o.Name), new XElement(P + "queryable", o.Queryable ? "true" : "false"))));
                case "describeSObject":
                    var described = Find(Arg("sObjectType"), false);
                    return Result(described.Fields.Select(f => new XElement(P + "fields", new XElement(P + "name", f.Name), new XElement(P + "type", f.Type))),
                        new XElement(P + "name", described.Name));
                case "query":
                    return Query(Arg("queryString"));
                case "queryMore":
                    Tuple<SObjectData, FieldData[], int> rest;
                    if (!_locators.TryGetValue(Arg("queryLocator") ?? "", out rest)) {
                        throw new SoapFault("INVALID_QUERY_LOCATOR", "invalid query locator");
                    }
                    return Batch(rest.Item1, rest.Item2, rest.Item3);
                default:
                    throw new SoapFault("INVALID_OPERATION", "No operation available for request " + call.Name.LocalName);
            }
        }

        static XElement Result(params object[] content) { return new XElement(P + "result", content); }

        SObjectData Find(string name, bool toQuery) {
            var found = _org.Objects.FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
            if (found == null || (toQuery && !found.Queryable)) {
                throw new SoapFault("INVALID_TYPE", string.Format("sObject type '{0}' is not supported.", name));
            }
            return found;
        }

        XElement Query(string queryString) {
            // Only a bare select list followed by one object name is accepted. Where, order by,
            // limit and dotted relationship fields, all of which SOQL allows, fail here as
            // MALFORMED_QUERY.
            var match = Regex.Match(queryString ?? "", @"^\s*select\s+(.+?)\s+from\s+(\w+)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!match.Success) {
                throw new SoapFault("MALFORMED_QUERY", "unexpected token in query: " + queryString);
            }
            var names = match.Groups[1].Value.Split(',').Select(n => n.Trim()).ToArray();
            if (names.Any(n => !Regex.IsMatch(n, @"^(\w+|count\(\s*\))$", RegexOptions.IgnoreCase))) {
                throw new SoapFault("MALFORMED_QUERY", "unexpected token in select list: " + match.Groups[1].Value);
            }
            var queried = Find(match.Groups[2].Value, true);
            if (Regex.IsMatch(names[0], @"^count\(", RegexOptions.IgnoreCase)) {
                if (names.Length > 1) {
                    throw new SoapFault("MALFORMED_QUERY", "COUNT() must be the only element in the select list");
                }
                return Result(new XElement(P + "done", "true"), Element(P + "queryLocator", null),
                    new XElement(P + "size", queried.Records.Count));
            }
            var fields = names.Select(n => queried.Fields.FirstOrDefault(f => string.Equals(f.Name, n, StringComparison.OrdinalIgnoreCase))
                ?? throw new SoapFault("INVALID_FIELD", string.Format("No such column '{0}' on entity '{1}'.", n, queried.Name))).ToArray();
            return Batch(queried, fields, 0);
        }

        XElement Batch(SObjectData queried, FieldData[] fields, int offset) {
            // The batch size comes from the org file's BatchSize. The QueryOptions header that
            // Salesforce honours is ignored.
            var records = queried.Records.Skip(offset).Take(_org.BatchSize).ToList();
            var next = offset + records.Count;
            var done = next >= queried.Records.Count;
            string locator = null;
            if (!done) {
                locator = Guid.NewGuid().ToString("N") + "-" + next;
                // Locators are kept for the life of the server, whereas Salesforce's query
                // locators expire after a period of disuse.
                _locators[locator] = Tuple.Create(queried, fields, next);
            }
            return Result(new XElement(P + "done", done ? "true" : "false"),
                Element(P + "queryLocator", locator),
                records.Select(r => new XElement(P + "records", new XElement(Sf + "type", queried.Name), Value(r, "Id"),
                    fields.Select(f => Value(r, f.Name)))),
                new XElement(P + "size", queried.Records.Count));
        }

        static XElement Value(Dictionary<string, string> record, string field) {
            string value;
            record.TryGetValue(field, out value);
            return Element(Sf + field, value);
        }

        // An empty value goes on the wire as xsi:nil="true".
        static XElement Element(XName name, string value) {
            return string.IsNullOrEmpty(value) ? new XElement(name, new XAttribute(Xsi + "nil", "true")) : new XElement(name, value);
        }

        public static void Main(string[] args) {
            using (var server = new SalesforceServer(args[0], args[1])) {
                server.Start();
                Console.WriteLine("Salesforce stand-in listening on " + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
