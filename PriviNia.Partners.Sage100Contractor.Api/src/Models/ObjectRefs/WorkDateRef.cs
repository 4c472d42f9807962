/*
 * Pairs a LineID with a work date that DateTime.Parse reads under the current culture and the
 * getter returns as yyyy-MM-dd, dropping any time. Null stays null, while empty or unparseable
 * text throws FormatException.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs
{
    public class WorkDateRef
    {
        private static string DateFormat { get; set; } = "yyyy-MM-dd";
        private DateTime? _workDate;

        public string WorkDate
        {
            get => _workDate?.ToString(DateFormat, null);
            set => _workDate = value == null ? (DateTime?)null : DateTime.Parse(value);
        }

        /// <summary>
        /// LineID
        /// gained from PriviNia.Sage100c.Api.Lookup.Employee.GetCurrentLookupId
        /// </summary>
        public string LineID { get; set; }
    }
}
