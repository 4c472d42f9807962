using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{

    /// <summary>
    /// The key is the pair Union_ID plus Union_Class, so one Union_ID can own several rows, one per
    /// single-character class. Union_Local is not part of the key. Only the three stamps are
    /// DbReadOnly.
    /// </summary>
    public class PrsSystemUnionClass
    {
        /// <summary>
        /// Union_ID character(15) 
        /// </summary>
        [UniqueIdentifier]
        public string Union_ID { get; set; }

        /// <summary>
        /// Union_Local character(10) 
        /// </summary>
        public string Union_Local { get; set; }

        /// <summary>
        /// Union_Class character(1) 
        /// </summary>
        [UniqueIdentifier]
        public string Union_Class { get; set; }

        /// <summary>
        /// Union_Class_Description character(50) 
        /// </summary>
        public string Union_Class_Description { get; set; }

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

    }
}
