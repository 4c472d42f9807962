namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
    /// <summary>
    /// Properties map to columns by name through Dapper, and all values are text. Numeric and date
    /// fields need parsing by the caller, and a property with no matching column stays null.
    /// </summary>
    public class Equipment
    {
        public string EQUIP { get; set; } // EQUIP
        public string EDESC { get; set; } // EDESC
        public string ESERIAL { get; set; } // ESERIAL
        public string EMAKE { get; set; } // EMAKE
        public string EMODEL { get; set; } // EMODEL
        public string EYRBLT { get; set; } // EYRBLT
        public string EWEIGHT { get; set; } // EWEIGHT
        public string ETARWHT { get; set; } // ETARWHT
        public string ELENGTH { get; set; } // ELENGTH
        public string EWIDTH { get; set; } // EWIDTH
        public string EHEIGHT { get; set; } // EHEIGHT
        public string EWHEELB { get; set; } // EWHEELB
        public string ETYPE { get; set; } // ETYPE
        public string ECODE1C { get; set; } // ECODE1C
        public string ECODE2C { get; set; } // ECODE2C
        public string ECODE3C { get; set; } // ECODE3C
        /// <summary>
        /// This property and EJOB on Employee share a name but belong to separate types and tables.
        /// </summary>
        public string EJOB { get; set; } // EJOB
        public string EOPER { get; set; } // EOPER
        public string EEQLOC { get; set; } // EEQLOC
        public string EJOBDAT { get; set; } // EJOBDAT
        public string EATTACH { get; set; } // EATTACH
        public string ESTATC { get; set; } // ESTATC
        public string ESTDATE { get; set; } // ESTDATE
        public string ESTTIME { get; set; } // ESTTIME
        public string EMETER { get; set; } // EMETER
        public string EMETDT { get; set; } // EMETDT
        public string ETOTMET { get; set; } // ETOTMET
        public string EINTMET { get; set; } // EINTMET
        public string ECONINF { get; set; } // ECONINF
        public string EMAINDT { get; set; } // EMAINDT
        public string EMAINAT { get; set; } // EMAINAT
        public string EGLCPRE { get; set; } // EGLCPRE
        public string EREVCOD { get; set; } // EREVCOD
        public string EPHASE { get; set; } // EPHASE
        public string ECAT { get; set; } // ECAT
        public string EFIXAS { get; set; } // EFIXAS
        public string ECOMPON { get; set; } // ECOMPON
        public string EFUELCF { get; set; } // EFUELCF
        public string EPTDCST { get; set; } // EPTDCST
        public string ENPCOST { get; set; } // ENPCOST
        public string EMTDCST { get; set; } // EMTDCST
        public string ENMCST { get; set; } // ENMCST
        public string EYTDCST { get; set; } // EYTDCST
        public string ENYCST { get; set; } // ENYCST
        public string ELTDCST { get; set; } // ELTDCST
        public string ECSTDT { get; set; } // ECSTDT
        public string EPTDRUN { get; set; } // EPTDRUN
        public string EPTDREV { get; set; } // EPTDREV
        public string ENPRUN { get; set; } // ENPRUN
        public string ENPREV { get; set; } // ENPREV
        public string EMTDRUN { get; set; } // EMTDRUN
        public string EMTDREV { get; set; } // EMTDREV
        public string ENMRUN { get; set; } // ENMRUN
        public string ENMREV { get; set; } // ENMREV
        public string EYTDRUN { get; set; } // EYTDRUN
        public string EYTDREV { get; set; } // EYTDREV
        public string ENYRUN { get; set; } // ENYRUN
        public string ENYREV { get; set; } // ENYREV
        public string ELTDRUN { get; set; } // ELTDRUN
        public string ELTDREV { get; set; } // ELTDREV
        public string EREVDT { get; set; } // EREVDT
        /// <summary>
        /// These three fields follow the same naming pattern as the last fields of the other
        /// records; no attribute marks them read-only here.
        /// </summary>
        public string EOSTAMP { get; set; } // EOSTAMP
        public string EDSTAMP { get; set; } // EDSTAMP
        public string ETSTAMP { get; set; } // ETSTAMP
    }
}
