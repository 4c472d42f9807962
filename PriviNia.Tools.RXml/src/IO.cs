/*
 * Lazily yields an XmlFile for each top-level file in a directory, parsing each file only when
 * enumeration reaches it.
 */
using System.Collections.Generic;
using System.IO;

namespace PriviNia.Tools.RXml
{
    public class IO
    {
        public static IEnumerable<XmlFile> EnumerateXmlInDirectory(string directoryPath)
        {
            var files = Directory.EnumerateFiles(directoryPath);
            foreach (var filePath in files)
            {
                yield return new XmlFile(filePath);
            }
        }
    }
}
