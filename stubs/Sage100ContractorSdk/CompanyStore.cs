// Stand-in for the company data behind the Sage 100 Contractor SDK (Sage.CRE.Integration): records
// are kept as the XML they were added with, keyed by object name and ObjectRef.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Sage.CRE.Integration
{
    internal class CompanyStore
    {
        private const string Ok = "0";
        private const string Duplicate = "12001";
        private const string NotFound = "3120";
        private const string BadRequest = "3000";

        private static readonly XNamespace S = "uuid:BDC6E3F0-6DA3-11d1-A2A3-00AA00C14882";
        private static readonly XNamespace Dt = "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882";
        private static readonly XNamespace Rs = "urn:schemas-microsoft-com:rowset";
        private static readonly XNamespace Z = "#RowsetSchema";
        /// <summary>
        /// Only a single-table SELECT with at most one column = value test is parsed; any other
        /// SQL, which the real company database would run, is answered BadRequest.
        /// </summary>
        private static readonly Regex Select = new Regex(@"^\s*SELECT\s+(?<cols>.+?)\s+FROM\s+(?<table>\w+)(\s+WHERE\s+(?<col>\w+)\s*=\s*'?(?<val>[^']*?)'?)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>Text columns are this wide unless listed in ColumnWidths.</summary>
        private const int DefaultWidth = 50;
        private static readonly Dictionary<string, int> ColumnWidths = new Dictionary<string, int> { ["ShortName"] = 10 };

        /// <summary>
        /// Records live only in this object's memory, so a company starts empty and is lost when
        /// the process ends, unlike real company data.
        /// </summary>
        private readonly Dictionary<string, List<XElement>> _records = new Dictionary<string, List<XElement>>(StringComparer.OrdinalIgnoreCase);

        public CompanyStore(string password)
        {
            Password = password;
        }

        public string Password { get; }

        public string Process(string requestXml)
        {
            var request = XElement.Parse(requestXml);
            var session = request.Element("MBXMLSessionRq");
            var response = new XElement(request.Name, request.Attributes().Where(a => a.IsNamespaceDeclaration));
            if (string.IsNullOrWhiteSpace((string)session?.Element("Company")) || string.IsNullOrWhiteSpace((string)session?.Element("User")))
            {
                response.Add(Status(new XElement("MBXMLSessionRs"), BadRequest, "Company and User are required."));
                return response.ToString();
            }
            var messages = request.Element("MBXMLMsgsRq");
            var results = new XElement("MBXMLMsgsRs", messages?.Attribute("messageSetID"));
            foreach (var message in messages?.Elements() ?? Enumerable.Empty<XElement>())
                results.Add(Answer(message));
            response.Add(results);
            return response.ToString();
        }

        private XElement Answer(XElement message)
        {
            var name = message.Name.LocalName;
            if (name == "SQLRunRq")
                return RunSql(message);
            var kind = new[] { "AddRq", "ModRq", "QryRq" }.FirstOrDefault(name.EndsWith);
            if (kind == null)
                return Status(Reply(message, name.Replace("Rq", "Rs")), BadRequest, $"{name} is not supported.");
            var objectName = name.Substring(0, name.Length - kind.Length);
            var rs = Reply(message, objectName + kind.Replace("Rq", "Rs"));
            var records = Records(objectName);
            var key = Key(message);
            var existing = key == null ? null : records.FirstOrDefault(r => Key(r) == key);
            switch (kind)
            {
                case "AddRq":
                    if (existing != null)
                        return Status(rs, Duplicate, $"{objectName} {key} already exists.");
                    var record = new XElement(objectName, message.Elements());
                    // Lines added with their header (ARInvoiceLineAdd) are stored as lines (ARInvoiceLine).
                    foreach (var line in record.Elements().Where(e => e.HasElements && e.Name.LocalName.EndsWith("Add")))
                        line.Name = line.Name.LocalName.Substring(0, line.Name.LocalName.Length - 3);
                    if (key == null)
                        AssignId(record, records);
                    records.Add(record);
                    rs.Add(new XElement(record.Element("ObjectRef")));
                    return Status(rs, Ok, "Status OK");
                case "ModRq":
                    if (existing == null)
                        return Status(rs, NotFound, $"{objectName} {key} was not found.");
                    foreach (var field in message.Elements().Where(e => e.Name != "ObjectRef"))
                    {
                        existing.Elements(field.Name).Remove();
                        existing.Add(new XElement(field));
                    }
                    rs.Add(new XElement(existing.Element("ObjectRef")));
                    return Status(rs, Ok, "Status OK");
                default:
                    if (existing == null)
                        return Status(rs, NotFound, $"{objectName} {key} was not found.");
                    rs.Add(existing.Elements());
                    return Status(rs, Ok, "Status OK");
            }
        }

        private XElement RunSql(XElement message)
        {
            var rs = Reply(message, "SQLRunRs");
            var match = Select.Match((string)message.Element("SQL") ?? "");
            if (!match.Success)
                return Status(rs, BadRequest, "Only SELECT columns FROM table [WHERE column = value] is supported.");
            var rows = Records(match.Groups["table"].Value).Select(Columns).ToList();
            if (match.Groups["col"].Success)
                rows = rows.Where(r => r.TryGetValue(match.Groups["col"].Value, out var v) && v == match.Groups["val"].Value).ToList();
            var cols = match.Groups["cols"].Value.Trim() == "*"
                ? rows.SelectMany(r => r.Keys).Distinct().ToList()
                : match.Groups["cols"].Value.Split(',').Select(c => c.Trim()).ToList();

            // Every column is declared a string, 50 wide unless listed in ColumnWidths, whatever
            // it holds; a real rowset schema gives each column its own type.
            var rowType = new XElement(S + "ElementType", new XAttribute("name", "row"), new XAttribute("content", "eltOnly"),
                cols.Select(c => new XElement(S + "AttributeType", new XAttribute("name", c),
                    new XElement(S + "datatype", new XAttribute(Dt + "type", "string"),
                        new XAttribute(Dt + "maxLength", ColumnWidths.TryGetValue(c, out var w) ? w : DefaultWidth)))));
            var data = new XElement(Rs + "data", rows.Select(r => new XElement(Z + "row",
                cols.Where(r.ContainsKey).Select(c => new XAttribute(c, r[c])))));
            rs.Add(new XElement("xml",
                new XAttribute(XNamespace.Xmlns + "s", S), new XAttribute(XNamespace.Xmlns + "dt", Dt),
                new XAttribute(XNamespace.Xmlns + "rs", Rs), new XAttribute(XNamespace.Xmlns + "z", Z),
                new XElement(S + "Schema", new XAttribute("id", "RowsetSchema"), rowType), data));
            return Status(rs, Ok, "Status OK");
        }

        /// <summary>
        /// A record's columns are its leaf values: an ObjectID inside a *Ref element counts as that
        /// Ref (JobRef/ObjectID 5 is column JobRef), inside ObjectRef it is ObjectID.
        /// </summary>
        private static Dictionary<string, string> Columns(XElement record)
        {
            var columns = new Dictionary<string, string>();
            foreach (var leaf in record.Descendants().Where(d => !d.HasElements))
            {
                var parent = leaf.Parent;
                var name = leaf.Name.LocalName == "ObjectID" && parent != record && parent.Name.LocalName != "ObjectRef"
                    ? parent.Name.LocalName
                    : leaf.Name.LocalName;
                if (!columns.ContainsKey(name))
                    columns[name] = leaf.Value;
            }
            return columns;
        }

        /// <summary>
        /// The ObjectRef values joined, or null when the record's ObjectRef holds no *ID element
        /// (or there is no ObjectRef).
        /// </summary>
        private static string Key(XElement record)
        {
            var objectRef = record.Element("ObjectRef");
            return objectRef == null || !objectRef.Elements().Any(e => e.Name.LocalName.EndsWith("ID"))
                ? null
                : string.Join("|", objectRef.Elements().Select(e => e.Value));
        }

        /// <summary>
        /// A record added without an id gets the next numeric ObjectID in its ObjectRef; one keyed by
        /// a WorkDate (a daily payroll entry) gets the next LineID of that date instead.
        /// </summary>
        private static void AssignId(XElement record, List<XElement> records)
        {
            var workDate = (string)record.Element("ObjectRef")?.Element("WorkDate");
            var idName = workDate == null ? "ObjectID" : "LineID";
            var next = records.Where(r => workDate == null || (string)r.Element("ObjectRef")?.Element("WorkDate") == workDate)
                .Select(r => int.TryParse((string)r.Element("ObjectRef")?.Element(idName), out var id) ? id : 0)
                .DefaultIfEmpty(0).Max() + 1;
            if (record.Element("ObjectRef") == null)
                record.AddFirst(new XElement("ObjectRef"));
            record.Element("ObjectRef").Add(new XElement(idName, next));
        }

        private List<XElement> Records(string objectName)
        {
            if (!_records.TryGetValue(objectName, out var list))
                _records[objectName] = list = new List<XElement>();
            return list;
        }

        private static XElement Reply(XElement message, string name) => new XElement(name, message.Attribute("requestID"));

        private static XElement Status(XElement rs, string code, string text)
        {
            rs.Add(new XAttribute("statusCode", code), new XAttribute("statusSeverity", code == Ok ? "Info" : "Error"), new XAttribute("statusMessage", text));
            return rs;
        }
    }
}
