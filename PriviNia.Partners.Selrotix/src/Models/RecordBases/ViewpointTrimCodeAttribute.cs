using System;

namespace PriviNia.Partners.Selrotix.Models.RecordBases
{
    /// <summary>
    /// A version of string mapping that removes any preceding or trailing zeroes from a code e.g. "00003456" would be 
    /// stored as TrimmedPropertyName = "3456" but the original would be retained in a property named OriginalCodeName = "00003456", 
    /// similarly a String value of "000000" would simply be stored as "0" 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ViewpointTrimCodeAttribute : Attribute
    {
        /// <summary>
        /// Names the property that keeps the untrimmed code, for example "00003456", while the
        /// tagged property holds "3456".
        /// </summary>
        public string OriginalCodeName { get; }

        public ViewpointTrimCodeAttribute(string originalCodeName)
        {
            this.OriginalCodeName = originalCodeName;
        }
    }
}
