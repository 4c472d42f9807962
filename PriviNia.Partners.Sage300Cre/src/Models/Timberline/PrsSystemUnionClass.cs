/*
 * Holds a union ID, local and class with a description and stamps; the same Union_ID, Union_Local
 * and Union_Class trio appears on PrmMasterEmployeeTm and PrtNewTimeTm.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    public class PrsSystemUnionClass : Sage300CreBase
    {
        public string Union_ID { get; set; }

        public string Union_Local { get; set; }

        public string Union_Class { get; set; }

        public string Union_Class_Description { get; set; }

        public string Operator_Stamp { get; set; }

        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }
    }
}
