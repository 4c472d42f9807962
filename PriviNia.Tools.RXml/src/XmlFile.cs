/*
 * Pairs a file with its XML content, which is loaded as soon as the object is constructed, so
 * malformed XML throws there.
 */
using System.IO;
using System.Xml.Linq;

namespace PriviNia.Tools.RXml
{
    public class XmlFile
    {
        public readonly FileInfo File;
        public readonly XElement Xml;

        public XmlFile(string filePath) 
            : this(new FileInfo(filePath)) { }

        public XmlFile(FileInfo fileInfo)
        {
            File = fileInfo;
            Xml = XElement.Load(File.FullName);
        }
    }
}
