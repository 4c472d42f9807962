/*
 * A single key and value setting passed to a file parser.
 */
namespace PriviNia.Partners.GenericConnector.FileParsers
{
    public class FileParserOption
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
