namespace PriviNia.Partners.Sage300Cre.Odbc.Models
{
    /// <summary>
    /// Properties map to columns by name through Dapper, so renaming one breaks the mapping without
    /// a compile error. All values are held as text, including the amount and date fields, and a
    /// missing column leaves its property null. Nothing in this shape marks a field as read-only or
    /// sensitive, so that has to be handled wherever these records are used.
    /// </summary>
    public class Employee
    {
        public string EMPID { get; set; } // EMPID
        public string ENAME { get; set; } // ENAME
        public string ETITLE { get; set; } // ETITLE
        public string EOCCUP { get; set; } // EOCCUP
        public string ECNTRY { get; set; } // ECNTRY
        public string EADDR1 { get; set; } // EADDR1
        public string EADDR2 { get; set; } // EADDR2
        public string ECITY { get; set; } // ECITY
        public string ESTATE { get; set; } // ESTATE
        public string EZIP { get; set; } // EZIP
        public string EFSTATE { get; set; } // EFSTATE
        public string EFZIP { get; set; } // EFZIP
        public string EEMAIL { get; set; } // EEMAIL
        public string EPHONE { get; set; } // EPHONE
        /// <summary>
        /// Held as plain text like every other field, with no masking in this shape.
        /// </summary>
        public string ESSN { get; set; } // ESSN
        public string EPGID { get; set; } // EPGID
        public string EMOBL { get; set; } // EMOBL
        public string ESM { get; set; } // ESM
        public string EGEND { get; set; } // EGEND
        public string EAPPR { get; set; } // EAPPR
        public string EBORN { get; set; } // EBORN
        public string ERACE { get; set; } // ERACE
        public string EELECW2 { get; set; } // EELECW2
        public string ERES2 { get; set; } // ERES2
        public string EWORK2 { get; set; } // EWORK2
        public string ERES3 { get; set; } // ERES3
        public string EWORK3 { get; set; } // EWORK3
        public string EUSEEMP { get; set; } // EUSEEMP
        public string EWCST { get; set; } // EWCST
        public string EWCCD { get; set; } // EWCCD
        public string EFSTAT { get; set; } // EFSTAT
        public string EEICST { get; set; } // EEICST
        public string EPEX { get; set; } // EPEX
        public string ETAXCD { get; set; } // ETAXCD
        public string EPAY { get; set; } // EPAY
        public string EJOB { get; set; } // EJOB
        public string EPHS { get; set; } // EPHS
        public string EEQ { get; set; } // EEQ
        public string ECOST { get; set; } // ECOST
        public string EUNION { get; set; } // EUNION
        public string ELOCAL { get; set; } // ELOCAL
        public string ECLASS { get; set; } // ECLASS
        public string EDEPT { get; set; } // EDEPT
        public string ECCLASS { get; set; } // ECCLASS
        public string ESHIFT { get; set; } // ESHIFT
        public string EPROP { get; set; } // EPROP
        public string EMISC1 { get; set; } // EMISC1
        public string EMISC2 { get; set; } // EMISC2
        public string EPEN { get; set; } // EPEN
        public string ETPSICK { get; set; } // ETPSICK
        public string EABILL { get; set; } // EABILL
        public string ECERT { get; set; } // ECERT
        public string EHIRE { get; set; } // EHIRE
        public string EHIREQL { get; set; } // EHIREQL
        public string EREHIRE { get; set; } // EREHIRE
        public string ETERM { get; set; } // ETERM
        public string ETRMRSN { get; set; } // ETRMRSN
        public string ECHKOR { get; set; } // ECHKOR
        public string ECHKMAX { get; set; } // ECHKMAX
        public string ELCHK { get; set; } // ELCHK
        public string ELCHKD { get; set; } // ELCHKD
        public string ELCHKA { get; set; } // ELCHKA
        public string ELST1 { get; set; } // ELST1
        public string ELST2 { get; set; } // ELST2
        public string ELST3 { get; set; } // ELST3
        public string ELST4 { get; set; } // ELST4
        public string ELST5 { get; set; } // ELST5
        public string ELST6 { get; set; } // ELST6
        public string ELST7 { get; set; } // ELST7
        public string ELST8 { get; set; } // ELST8
        public string ELST9 { get; set; } // ELST9
        public string ELST10 { get; set; } // ELST10
        public string ESOCCDE { get; set; } // ESOCCDE
        public string EPYREG { get; set; } // EPYREG
        /// <summary>
        /// The fields from here on come in pairs that differ only by a letter, so a typo in a name
        /// can still compile while mapping to a different column. Check each name against the
        /// column it reads.
        /// </summary>
        public string EYREG { get; set; } // EYREG
        public string EPYOT { get; set; } // EPYOT
        public string EYOT { get; set; } // EYOT
        public string EPYOP { get; set; } // EPYOP
        public string EYOP { get; set; } // EYOP
        public string EPYGRSS { get; set; } // EPYGRSS
        public string EYGROSS { get; set; } // EYGROSS
        public string EPYTAX { get; set; } // EPYTAX
        public string EYTAX { get; set; } // EYTAX
        public string EPYDED { get; set; } // EPYDED
        public string EYDED { get; set; } // EYDED
        public string EPYDDDE { get; set; } // EPYDDDE
        public string EYDDDED { get; set; } // EYDDDED
        public string EPYNET { get; set; } // EPYNET
        public string EYNET { get; set; } // EYNET
        public string EPYREGH { get; set; } // EPYREGH
        public string EYREGH { get; set; } // EYREGH
        public string EPYOTH { get; set; } // EPYOTH
        public string EYOTH { get; set; } // EYOTH
        public string EPYTAXE { get; set; } // EPYTAXE
        public string EYTAXE { get; set; } // EYTAXE
        public string EPYFRG { get; set; } // EPYFRG
        public string EYFRG { get; set; } // EYFRG
        public string EPQREG { get; set; } // EPQREG
        public string EQREG { get; set; } // EQREG
        public string EPQOT { get; set; } // EPQOT
        public string EQOT { get; set; } // EQOT
        public string EPQOP { get; set; } // EPQOP
        public string EQOP { get; set; } // EQOP
        public string EPQGRSS { get; set; } // EPQGRSS
        public string EQGROSS { get; set; } // EQGROSS
        public string EPQTAX { get; set; } // EPQTAX
        public string EQTAX { get; set; } // EQTAX
        public string EPQDED { get; set; } // EPQDED
        public string EQDED { get; set; } // EQDED
        public string EPQDDDE { get; set; } // EPQDDDE
        public string EQDDDED { get; set; } // EQDDDED
        public string EPQNET { get; set; } // EPQNET
        public string EQNET { get; set; } // EQNET
        public string EPQREGH { get; set; } // EPQREGH
        public string EQREGH { get; set; } // EQREGH
        public string EPQOTH { get; set; } // EPQOTH
        public string EQOTH { get; set; } // EQOTH
        public string EPQTAXE { get; set; } // EPQTAXE
        public string EQTAXE { get; set; } // EQTAXE
        public string EPQFRG { get; set; } // EPQFRG
        public string EQFRG { get; set; } // EQFRG
        public string EPMREG { get; set; } // EPMREG
        public string EMREG { get; set; } // EMREG
        public string EPMOT { get; set; } // EPMOT
        public string EMOT { get; set; } // EMOT
        public string EPMOP { get; set; } // EPMOP
        public string EMOP { get; set; } // EMOP
        public string EPMGRSS { get; set; } // EPMGRSS
        public string EMGROSS { get; set; } // EMGROSS
        public string EPMTAX { get; set; } // EPMTAX
        public string EMTAX { get; set; } // EMTAX
        public string EPMDED { get; set; } // EPMDED
        public string EMDED { get; set; } // EMDED
        public string EPMDDDE { get; set; } // EPMDDDE
        public string EMDDDED { get; set; } // EMDDDED
        public string EPMNET { get; set; } // EPMNET
        public string EMNET { get; set; } // EMNET
        public string EPMREGH { get; set; } // EPMREGH
        public string EMREGH { get; set; } // EMREGH
        public string EPMOTH { get; set; } // EPMOTH
        public string EMOTH { get; set; } // EMOTH
        public string EPMTAXE { get; set; } // EPMTAXE
        public string EMTAXE { get; set; } // EMTAXE
        public string EPMFRG { get; set; } // EPMFRG
        public string EMFRG { get; set; } // EMFRG
        public string EACAXMP { get; set; } // EACAXMP
        public string EDEFCOD { get; set; } // EDEFCOD
        public string EDEFCST { get; set; } // EDEFCST
        public string ESAFHBR { get; set; } // ESAFHBR
        public string EPOLORG { get; set; } // EPOLORG
        /// <summary>
        /// As in the other records, nothing here marks these last three fields read-only.
        /// </summary>
        public string EOSTAMP { get; set; } // EOSTAMP
        public string EDSTAMP { get; set; } // EDSTAMP
        public string ETSTAMP { get; set; } // ETSTAMP
    }
}
