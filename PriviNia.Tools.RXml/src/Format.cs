/*
 * Renders XML as indented text and sets several renderings side by side as columns. PrettyXml
 * parses the input and writes it out indented, with each attribute on its own line and no
 * declaration. PrintAdjacentXml pretty-prints every element and pads each column to one width. It
 * can add a header row and a blank row, then joins the columns row by row behind "|" separators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace PriviNia.Tools.RXml
{
    public class Format
    {
        public static string PrettyXml(XElement xml) { return PrettyXml(xml.ToString()); }

        public static string PrettyXml(string xml)
        {
            var stringBuilder = new StringBuilder();

            var element = XElement.Parse(xml);

            var settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            settings.NewLineOnAttributes = true;

            using (var xmlWriter = XmlWriter.Create(stringBuilder, settings))
            {
                element.Save(xmlWriter);
            }

            return stringBuilder.ToString();
        }

        public static string PrintAdjacentXml(IEnumerable<XElement> exElements, int rightMargin = 2, IEnumerable<string> headers = null)
        {
            // Materialized once so that the count check and the later passes all see the same
            // elements.
            exElements = exElements.ToList();
            var headersExist = headers != null;

            if (headersExist && (exElements.Count() != headers.Count()))
                throw new ArgumentException("If headers are provided, the number of headers must match the number of XElements");

            // An empty element sequence makes the Max calls below throw InvalidOperationException.
            var xmlStrings = exElements.Select(PrettyXml).ToList();
            var maxLineSize =
                xmlStrings.SelectMany(str => str.Split(new[] {Environment.NewLine}, StringSplitOptions.None))
                    .Select(str => str.Length)
                    .Max();
            var lineLength = maxLineSize + rightMargin;

            var allXmlLines = xmlStrings.Select(xs => xs.Split(new[] {Environment.NewLine}, StringSplitOptions.None));
            var formattedXmlByLines = allXmlLines.Select(lines =>
            {
                int maxXmlLineLenght = lines.Select(l => l.Length).Max();
                var internalLineLenght = maxXmlLineLenght + rightMargin;

                // The inner Format builds an item such as "{0, -12}", where the negative width
                // left-aligns and space-pads to 12. The width is the column's longest line plus
                // rightMargin, for example 10 + 2.
                return lines.Select(l => string.Format(string.Format("{{0, {0}}}", -1 * internalLineLenght), l));
            }).ToList();

            if (headersExist)
            {
                formattedXmlByLines = formattedXmlByLines.Zip(headers,
                    (lines, header) =>
                    {
                        // These lines are already padded, so this width equals the column width
                        // and the header lines up with them.
                        int maxXmlLineLenght = lines.Select(l => l.Length).Max();
                        var lineLenghtForHeader = maxXmlLineLenght;

                        var headerLine = string.Format(string.Format("{{0, {0}}}", -1 * lineLenghtForHeader), header);
                        var spaceBelowHeaderLine = new string(' ', maxXmlLineLenght);
                        return new List<string>() {headerLine, spaceBelowHeaderLine}.Concat(lines);
                    }).ToList();
            }


            // The output has as many rows as the longest column, and shorter columns are filled
            // with blanks below.
            var totalLines = formattedXmlByLines.Select(lines => lines.Count()).Max();
            var lineSpacingOutput = Enumerable.Repeat(string.Empty, totalLines).ToArray();
            foreach (var formattedLines in formattedXmlByLines)
            {
                var flist = formattedLines.ToList();
                // Every line in a column has the same padded width, so the first line's length
                // stands for the column.
                var maxLength = flist.First().Length;
                for (var i = 0; i < totalLines; i++)
                {
                    if (i < flist.Count)
                    {
                        // Each cell is "|" plus rightMargin spaces, then the line. Past a column's
                        // end the filler has the same total width, e.g. 15 characters for width 12
                        // and margin 2.
                        lineSpacingOutput[i] += "|".PadRight(rightMargin + 1) + flist.ElementAt(i);
                    }
                    else
                    {
                        lineSpacingOutput[i] += "|".PadRight(maxLength + rightMargin + 1);
                    }
                }
            }
            return string.Join(Environment.NewLine, lineSpacingOutput);
        }
    }
}
