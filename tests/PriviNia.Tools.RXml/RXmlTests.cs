/*
 * Exercises the RXml helpers through their public entry points: serializing an object to an
 * XElement and back, reading an XmlDocument under a differently named root, stripping namespaces,
 * loading every file in a directory as XML, and formatting XML as text. Each test builds its input
 * in memory or in a fresh temp directory, so the tests share no state.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using PriviNia.Tools.RXml;
using PriviNia.Tools.RXml.Extensions;
using Xunit;

namespace PriviNia.Tests.ToolsRXml
{
    public class Invoice
    {
        public string Number;
        public decimal Amount;
        public int? Quantity;
    }

    public class RXmlTests
    {
        [Fact]
        public void Object_round_trips_through_xml_without_namespace_declarations()
        {
            // Quantity is left unset so the round trip can show that a null int? comes back null
            // rather than zero.
            var element = Serializer.SerializeX(new Invoice { Number = "A-1", Amount = 12.5m });

            Assert.Equal("Invoice", element.Name.LocalName);
            Assert.DoesNotContain(element.Attributes(), a => a.IsNamespaceDeclaration);
            var back = Deserializer.Deserialize<Invoice>(element);
            Assert.Equal("A-1", back.Number);
            Assert.Equal(12.5m, back.Amount);
            Assert.Null(back.Quantity);
        }

        [Fact]
        public void Deserialize_reads_a_document_under_another_root_only_when_named()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<Row><Number>B-2</Number><Amount>3</Amount></Row>");

            Assert.Equal("B-2", Deserializer.Deserialize<Invoice>(doc, "Row").Number);
            // A whitespace-only root name is refused with InvalidOperationException instead of
            // being treated as no name.
            Assert.Throws<InvalidOperationException>(() => Deserializer.Deserialize<Invoice>(doc, " "));
        }

        [Fact]
        public void StripNamespace_gives_local_names_so_plain_queries_find_rows()
        {
            var response = XElement.Parse(
                "<n:rs xmlns:n='urn:sage'><n:data><n:row id='1'>x</n:row><n:row id='2'>y</n:row></n:data></n:rs>");

            // Descendants("row") matches only names with no namespace, so it finds the n:row
            // elements only after StripNamespace has made every name local.
            var rows = response.StripNamespace().Descendants("row").ToList();

            Assert.Equal(new[] { "x", "y" }, rows.Select(r => r.Value));
            Assert.Equal("2", rows[1].Attribute("id").Value);
        }

        [Fact]
        public void EnumerateXmlInDirectory_loads_each_file_and_fails_lazily_on_non_xml()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rxml_" + Guid.NewGuid())).FullName;
            try
            {
                File.WriteAllText(Path.Combine(dir, "a.xml"), "<a><b>1</b></a>");
                var files = IO.EnumerateXmlInDirectory(dir).ToList();
                Assert.Equal("a.xml", Assert.Single(files).File.Name);
                Assert.Equal("1", files[0].Xml.Element("b").Value);

                File.WriteAllText(Path.Combine(dir, "notes.txt"), "not xml");
                // Building the query does not throw. The XmlException surfaces only when ToList
                // reaches notes.txt, which also shows that files are loaded whatever their
                // extension.
                var lazy = IO.EnumerateXmlInDirectory(dir);
                Assert.ThrowsAny<XmlException>(() => lazy.ToList());
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void PrettyXml_puts_attributes_on_own_lines_and_PrintAdjacentXml_sets_columns_side_by_side()
        {
            // Each attribute gets its own line indented two spaces, and the start tag's closing >
            // stays on the last attribute's line.
            var pretty = Format.PrettyXml("<a x=\"1\" y=\"2\"><b>t</b></a>");
            Assert.Equal(new[] { "<a", "  x=\"1\"", "  y=\"2\">", "  <b>t</b>", "</a>" },
                pretty.Split(new[] { Environment.NewLine }, StringSplitOptions.None));

            var columns = Format.PrintAdjacentXml(new[] { XElement.Parse("<a><b>t</b></a>"), XElement.Parse("<c/>") })
                .Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Each cell is a bar, two spaces, the line padded to its column's widest line, and two
            // more spaces. For example, "<c />" is five wide, so its cell is "|  <c />  ", and
            // rows past its end are a bar and nine spaces.
            Assert.Equal(new[] { "|  <a>         |  <c />  ", "|    <b>t</b>  |         ", "|  </a>        |         " }, columns);

            Assert.Throws<ArgumentException>(() => Format.PrintAdjacentXml(new[] { XElement.Parse("<c/>") }, 2, new[] { "h1", "h2" }));
        }
    }
}
