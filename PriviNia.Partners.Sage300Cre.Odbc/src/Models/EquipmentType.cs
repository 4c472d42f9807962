/*
 * Plain holder of five settable string properties with no logic or checks, so any text or null is
 * kept exactly as assigned.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
    public class EquipmentType
    {
        public string TYPE { get; set; } // TYPE
        public string TDESC { get; set; } // TDESC
        public string TOSTAMP { get; set; } // TOSTAMP
        public string TDSTAMP { get; set; } // TDSTAMP
        public string TTSTAMP { get; set; } // TTSTAMP
    }
}
