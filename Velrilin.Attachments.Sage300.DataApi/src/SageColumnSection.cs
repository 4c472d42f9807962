/*
 * One ordered segment of a formatted column code: its position, character type, maximum length and
 * trailing punctuation.
 */
using System;

namespace Velrilin.Attachments.Sage300.DataApi
{
    internal class SageColumnSection
    {
        public Int32 Section { get; set; }
        public SageFieldTypes FieldType { get; set; }
        public Int32 Size { get; set; }
        public string Punctuation { get; set; }
    }
}
