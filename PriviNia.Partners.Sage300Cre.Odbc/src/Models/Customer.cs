namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
    /// <summary>
    /// Each property name must match its column name exactly, because Dapper maps columns to
    /// properties by name; renaming one leaves it null after a read. Every field is a string, so
    /// numbers, dates and flags arrive as text and any parsing is left to the caller. A column with
    /// no matching property is ignored, and a property with no matching column stays null, so this
    /// shape can hold a subset of the table's columns.
    /// </summary>
    public class Customer
    {
        /// <summary>
        /// Keep property names spelled as they are, even where they look irregular: the spelling is
        /// the column name the mapping depends on.
        /// </summary>
        public string CUST { get; set; } // CUST
        public string CNAME { get; set; } // CNAME
        public string CTYPEA { get; set; } // CTYPEA
        public string CTRADE { get; set; } // CTRADE
        public string CAKEY1 { get; set; } // CAKEY1
        public string CAKEY2 { get; set; } // CAKEY2
        public string CADD1 { get; set; } // CADD1
        public string CADD2 { get; set; } // CADD2
        public string CADD3 { get; set; } // CADD3
        public string CADD4 { get; set; } // CADD4
        public string CCITY { get; set; } // CCITY
        public string CSTATE { get; set; } // CSTATE
        public string CZIP { get; set; } // CZIP
        public string CPHONE { get; set; } // CPHONE
        public string CFAX { get; set; } // CFAX
        public string CEMAIL { get; set; } // CEMAIL
        public string CESTDT { get; set; } // CESTDT
        public string CSTATUS { get; set; } // CSTATUS
        public string CGLPREF { get; set; } // CGLPREF
        public string CDAYDUE { get; set; } // CDAYDUE
        public string CSNDSTM { get; set; } // CSNDSTM
        public string CCLPORQ { get; set; } // CCLPORQ
        public string CCRDLMT { get; set; } // CCRDLMT
        public string CCRDRTG { get; set; } // CCRDRTG
        public string CCONT1 { get; set; } // CCONT1
        public string CCONT2 { get; set; } // CCONT2
        public string CCONT3 { get; set; } // CCONT3
        public string CCONT4 { get; set; } // CCONT4
        public string CCONT5 { get; set; } // CCONT5
        public string CCONT6 { get; set; } // CCONT6
        public string CCONT7 { get; set; } // CCONT7
        public string CCONT8 { get; set; } // CCONT8
        public string CCONT9 { get; set; } // CCONT9
        public string CCONT10 { get; set; } // CCONT10
        public string CBADD1 { get; set; } // CBADD1
        public string CBADD2 { get; set; } // CBADD2
        public string CBADD3 { get; set; } // CBADD3
        public string CBADD4 { get; set; } // CBADD4
        public string CBCIY { get; set; } // CBCIY
        public string CBSTATE { get; set; } // CBSTATE
        public string CBZIP { get; set; } // CBZIP
        public string CBEMAIL { get; set; } // CBEMAIL
        public string CBCONT { get; set; } // CBCONT
        public string CINVFMT { get; set; } // CINVFMT
        public string CSMIFMT { get; set; } // CSMIFMT
        public string CBFREQA { get; set; } // CBFREQA
        public string CRETG { get; set; } // CRETG
        public string CLSTINT { get; set; } // CLSTINT
        public string CLSTINN { get; set; } // CLSTINN
        public string CFCXMPT { get; set; } // CFCXMPT
        public string CFCRT { get; set; } // CFCRT
        public string CFCPERC { get; set; } // CFCPERC
        public string CFCFLAT { get; set; } // CFCFLAT
        public string CRATEL { get; set; } // CRATEL
        public string CRATEM { get; set; } // CRATEM
        public string CRATES { get; set; } // CRATES
        public string CRATEE { get; set; } // CRATEE
        public string CRATEO { get; set; } // CRATEO
        public string CRATET { get; set; } // CRATET
        public string CMARKTB { get; set; } // CMARKTB
        public string CADDTB { get; set; } // CADDTB
        public string CTXGRTB { get; set; } // CTXGRTB
        public string CTXGR { get; set; } // CTXGR
        public string CTXGRPL { get; set; } // CTXGRPL
        public string CTXGRPM { get; set; } // CTXGRPM
        public string CTXGRPS { get; set; } // CTXGRPS
        public string CTXGRPE { get; set; } // CTXGRPE
        public string CTXGRPO { get; set; } // CTXGRPO
        public string CTXGRPT { get; set; } // CTXGRPT
        public string CRCERT { get; set; } // CRCERT
        public string CABN { get; set; } // CABN
        public string CCLST1 { get; set; } // CCLST1
        public string CCLSTD1 { get; set; } // CCLSTD1
        public string CCLST2 { get; set; } // CCLST2
        public string CCLSTD2 { get; set; } // CCLSTD2
        public string CCLST3 { get; set; } // CCLST3
        public string CCLSTD3 { get; set; } // CCLSTD3
        public string CCLST4 { get; set; } // CCLST4
        public string CCLSTD4 { get; set; } // CCLSTD4
        public string CCLST5 { get; set; } // CCLST5
        public string CCLSTD5 { get; set; } // CCLSTD5
        public string CCLST6 { get; set; } // CCLST6
        public string CCLSTD6 { get; set; } // CCLSTD6
        public string CCLST7 { get; set; } // CCLST7
        public string CCLSTD7 { get; set; } // CCLSTD7
        public string CCLST8 { get; set; } // CCLST8
        public string CCLSTD8 { get; set; } // CCLSTD8
        public string CCLST9 { get; set; } // CCLST9
        public string CCLSTD9 { get; set; } // CCLSTD9
        public string CCLST10 { get; set; } // CCLST10
        /// <summary>
        /// Keep this name as it stands even though it breaks the pattern of its neighbours; it has
        /// to match the column's name.
        /// </summary>
        public string CCLTD10 { get; set; } // CCLTD10
        public string CTEXT1 { get; set; } // CTEXT1
        public string CTEXT2 { get; set; } // CTEXT2
        public string CTEXT3 { get; set; } // CTEXT3
        public string CTEXT4 { get; set; } // CTEXT4
        public string CTEXT5 { get; set; } // CTEXT5
        public string CTEXT6 { get; set; } // CTEXT6
        public string CCOMPID { get; set; } // CCOMPID
        /// <summary>
        /// These three fields have no attribute here, so nothing in this shape marks them as
        /// read-only.
        /// </summary>
        public string COSTAMP { get; set; } // COSTAMP
        public string CDSTAMP { get; set; } // CDSTAMP
        public string CTSTAMP { get; set; } // CTSTAMP
    }
}
