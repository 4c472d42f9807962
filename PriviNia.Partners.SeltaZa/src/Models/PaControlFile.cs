/*
 * Control record built from ten numbered slots in each of four kinds: flag strings, nullable
 * dates, nullable decimal sequences and GL account strings, plus MiscAlpha and ExtraGLAccount.
 */
using System;
using System.Web;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class PaControlFile : SeltaZaBase
    {
        public string Description { get; set; }
        /// <summary>
        /// Slots are separate properties, not an array, so adding an eleventh means a new property
        /// in each kind that needs it, and code cannot loop over them without reflection.
        /// </summary>
        public string ControlFlagList1 { get; set; }
        public string ControlFlagList2 { get; set; }
        public string ControlFlagList3 { get; set; }
        public string ControlFlagList4 { get; set; }
        public string ControlFlagList5 { get; set; }
        public string ControlFlagList6 { get; set; }
        public string ControlFlagList7 { get; set; }
        public string ControlFlagList8 { get; set; }
        public string ControlFlagList9 { get; set; }
        public string ControlFlagList10 { get; set; }
        /// <summary>
        /// Nullable, so an unused date slot stays null.
        /// </summary>
        public DateTime? DateList1 { get; set; }
        public DateTime? DateList2 { get; set; }
        public DateTime? DateList3 { get; set; }
        public DateTime? DateList4 { get; set; }
        public DateTime? DateList5 { get; set; }
        public DateTime? DateList6 { get; set; }
        public DateTime? DateList7 { get; set; }
        public DateTime? DateList8 { get; set; }
        public DateTime? DateList9 { get; set; }
        public DateTime? DateList10 { get; set; }
        /// <summary>
        /// Sequence slots are decimal?, so null marks an unused slot and 0 is a real value.
        /// </summary>
        public decimal? SequenceList1 { get; set; }
        public decimal? SequenceList2 { get; set; }
        public decimal? SequenceList3 { get; set; }
        public decimal? SequenceList4 { get; set; }
        public decimal? SequenceList5 { get; set; }
        public decimal? SequenceList6 { get; set; }
        public decimal? SequenceList7 { get; set; }
        public decimal? SequenceList8 { get; set; }
        public decimal? SequenceList9 { get; set; }
        public decimal? SequenceList10 { get; set; }
        /// <summary>
        /// GL account slots are plain strings with no length cap here.
        /// </summary>
        public string GLAccountList1 { get; set; }
        public string GLAccountList2 { get; set; }
        public string GLAccountList3 { get; set; }
        public string GLAccountList4 { get; set; }
        public string GLAccountList5 { get; set; }
        public string GLAccountList6 { get; set; }
        public string GLAccountList7 { get; set; }
        public string GLAccountList8 { get; set; }
        public string GLAccountList9 { get; set; }
        public string GLAccountList10 { get; set; }
        public string MiscAlpha { get; set; }
        /// <summary>
        /// ExtraGLAccount sits outside the ten numbered GL account slots.
        /// </summary>
        public string ExtraGLAccount { get; set; }
        
    }
}
