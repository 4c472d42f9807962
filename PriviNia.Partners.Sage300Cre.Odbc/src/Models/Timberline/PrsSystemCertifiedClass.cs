using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{


    /// <summary>
    /// Certified_Class is both the key and DbReadOnly, and so are the three stamps and
    /// Certified_Class_Notes. Description and Certified_Class_File_Lnks are the only unmarked
    /// columns. Keep the Lnks spelling, since that is the bound name.
    /// </summary>
    public class PrsSystemCertifiedClass
    {
        /// <summary>
        /// Certified_Class character(5) 
        /// </summary>
        [UniqueIdentifier]
        [DbReadOnly]
        public string Certified_Class { get; set; }

        /// <summary>
        /// Description character(40) 
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// OperatorID character(20) 
        /// </summary>
        [DbReadOnly]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// LastModified date 
        /// </summary>
        [DbReadOnly]
        public DateTime? Date_Stamp { get; set; }

        /// <summary>
        /// LastModified time 
        /// </summary>
        [DbReadOnly]
        public TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// NotePad_id character(40) 
        /// </summary>
        [DbReadOnly]
        public string Certified_Class_Notes { get; set; }

        /// <summary>
        /// File_Links character(50) 
        /// </summary>
        public string Certified_Class_File_Lnks { get; set; }

    }
}
