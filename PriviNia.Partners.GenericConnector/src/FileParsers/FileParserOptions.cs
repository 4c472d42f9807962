/*
 * A collection of parser settings looked up by key; parsers read options such as the header flag
 * and sheet name through GetOption.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace PriviNia.Partners.GenericConnector.FileParsers
{
    public class FileParserOptions : Collection<FileParserOption>
    {
        public FileParserOptions() { }
        public FileParserOptions(IEnumerable<FileParserOption> fileParserOptions)
        {
            if (fileParserOptions == null)
            {
                throw new ArgumentNullException(nameof(fileParserOptions));
            }
            foreach (var option in fileParserOptions)
            {
                Add(option);
            }
        }

        public FileParserOption GetOption(string key)
        {
            // Returns the first entry whose key matches exactly and case-sensitively, skipping
            // null entries; null when none matches, which callers treat as unset.
            return Items.FirstOrDefault(option => option != null && option.Key == key);
        }
    }
}
