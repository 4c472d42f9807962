using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.SM
{
    public class Employee_SM
    {
        /// <summary>
        /// EMPLOYEENBR integer 
        /// </summary>
        public int? EMPLOYEENBR { get; set; }

        /// <summary>
        /// CENTERNBR integer 
        /// </summary>
        public int? CENTERNBR { get; set; }

        /// <summary>
        /// NAME character(61) 
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// ADDRESS character(61) 
        /// </summary>
        public string ADDRESS { get; set; }

        /// <summary>
        /// QSYNCADDRESS character(61) 
        /// </summary>
        public string QSYNCADDRESS { get; set; }

        /// <summary>
        /// ADDRESS2 character(61) 
        /// </summary>
        public string ADDRESS2 { get; set; }

        /// <summary>
        /// QSYNCADDRESS2 character(61) 
        /// </summary>
        public string QSYNCADDRESS2 { get; set; }

        /// <summary>
        /// CITY character(31) 
        /// </summary>
        public string CITY { get; set; }

        /// <summary>
        /// QSYNCCITY character(31) 
        /// </summary>
        public string QSYNCCITY { get; set; }

        /// <summary>
        /// STATE character(21) 
        /// </summary>
        public string STATE { get; set; }

        /// <summary>
        /// QSYNCSTATE character(21) 
        /// </summary>
        public string QSYNCSTATE { get; set; }

        /// <summary>
        /// ZIP character(11) 
        /// </summary>
        public string ZIP { get; set; }

        /// <summary>
        /// QSYNCZIP character(11) 
        /// </summary>
        public string QSYNCZIP { get; set; }

        /// <summary>
        /// COUNTRY integer 
        /// </summary>
        public int? COUNTRY { get; set; }

        /// <summary>
        /// PHONE character(21) 
        /// </summary>
        public string PHONE { get; set; }

        /// <summary>
        /// QSYNCPHONE character(21) 
        /// </summary>
        public string QSYNCPHONE { get; set; }

        /// <summary>
        /// FAX character(21) 
        /// </summary>
        public string FAX { get; set; }

        /// <summary>
        /// PAGER character(21) 
        /// </summary>
        public string PAGER { get; set; }

        /// <summary>
        /// EMAILADDR character(51) 
        /// </summary>
        public string EMAILADDR { get; set; }

        /// <summary>
        /// DEPTNBR integer 
        /// </summary>
        public int? DEPTNBR { get; set; }

        /// <summary>
        /// SSN character(21) 
        /// </summary>
        public string SSN { get; set; }

        /// <summary>
        /// STOCKLOC integer 
        /// </summary>
        public int? STOCKLOC { get; set; }

        /// <summary>
        /// BIRTHDATE timestamp 
        /// </summary>
        public DateTime? BIRTHDATE { get; set; }

        /// <summary>
        /// HIREDATE timestamp 
        /// </summary>
        public DateTime? HIREDATE { get; set; }

        /// <summary>
        /// TERMDATE timestamp 
        /// </summary>
        public DateTime? TERMDATE { get; set; }

        /// <summary>
        /// TERMREASON character(1001) 
        /// </summary>
        public string TERMREASON { get; set; }

        /// <summary>
        /// JOBTITLE character(51) 
        /// </summary>
        public string JOBTITLE { get; set; }

        /// <summary>
        /// QSYNCJOBTITLE character(51) 
        /// </summary>
        public string QSYNCJOBTITLE { get; set; }

        /// <summary>
        /// REGPAYRATE f 
        /// </summary>
        public double? REGPAYRATE { get; set; }

        /// <summary>
        /// EMPSTATUS integer 
        /// </summary>
        public int? EMPSTATUS { get; set; }

        /// <summary>
        /// QINACTIVE character(1) 
        /// </summary>
        public string QINACTIVE { get; set; }

        /// <summary>
        /// PAGEDEVNBR integer 
        /// </summary>
        public int? PAGEDEVNBR { get; set; }

        /// <summary>
        /// SPARE character(1) 
        /// </summary>
        public string SPARE { get; set; }

        /// <summary>
        /// PREXPORT character(1) 
        /// </summary>
        public string PREXPORT { get; set; }

        /// <summary>
        /// ALIAS character(21) 
        /// </summary>
        public string ALIAS { get; set; }

        /// <summary>
        /// QPRSYNC character(1) 
        /// </summary>
        public string QPRSYNC { get; set; }

        /// <summary>
        /// PRREHIREDATE timestamp 
        /// </summary>
        public DateTime? PRREHIREDATE { get; set; }

        /// <summary>
        /// PRWORKSTATE character(31) 
        /// </summary>
        public string PRWORKSTATE { get; set; }

        /// <summary>
        /// QSYNCPRWORKSTATE character(31) 
        /// </summary>
        public string QSYNCPRWORKSTATE { get; set; }

        /// <summary>
        /// PRWORKLOCAL character(21) 
        /// </summary>
        public string PRWORKLOCAL { get; set; }

        /// <summary>
        /// QSYNCPRWORKLOCAL character(21) 
        /// </summary>
        public string QSYNCPRWORKLOCAL { get; set; }

        /// <summary>
        /// PRWCSTATE character(301) 
        /// </summary>
        public string PRWCSTATE { get; set; }

        /// <summary>
        /// QSYNCPRWCSTATE character(301) 
        /// </summary>
        public string QSYNCPRWCSTATE { get; set; }

        /// <summary>
        /// PRWCCODE character(16) 
        /// </summary>
        public string PRWCCODE { get; set; }

        /// <summary>
        /// QSYNCPRWCCODE character(16) 
        /// </summary>
        public string QSYNCPRWCCODE { get; set; }

        /// <summary>
        /// PRPAYID character(16) 
        /// </summary>
        public string PRPAYID { get; set; }

        /// <summary>
        /// QSYNCPRPAYID character(16) 
        /// </summary>
        public string QSYNCPRPAYID { get; set; }

        /// <summary>
        /// JCJOB character(16) 
        /// </summary>
        public string JCJOB { get; set; }

        /// <summary>
        /// QSYNCJCJOB character(16) 
        /// </summary>
        public string QSYNCJCJOB { get; set; }

        /// <summary>
        /// JCCOSTCODE character(16) 
        /// </summary>
        public string JCCOSTCODE { get; set; }

        /// <summary>
        /// QSYNCJCCOSTCODE character(16) 
        /// </summary>
        public string QSYNCJCCOSTCODE { get; set; }

        /// <summary>
        /// PRUNION character(16) 
        /// </summary>
        public string PRUNION { get; set; }

        /// <summary>
        /// QSYNCPRUNION character(16) 
        /// </summary>
        public string QSYNCPRUNION { get; set; }

        /// <summary>
        /// PRUNIONLOCAL character(16) 
        /// </summary>
        public string PRUNIONLOCAL { get; set; }

        /// <summary>
        /// QSYNCPRUNIONLOCAL character(16) 
        /// </summary>
        public string QSYNCPRUNIONLOCAL { get; set; }

        /// <summary>
        /// PRUNIONCLASS character(16) 
        /// </summary>
        public string PRUNIONCLASS { get; set; }

        /// <summary>
        /// QSYNCPRUNIONCLASS character(16) 
        /// </summary>
        public string QSYNCPRUNIONCLASS { get; set; }

        /// <summary>
        /// PRCERTIFIEDCLASS character(21) 
        /// </summary>
        public string PRCERTIFIEDCLASS { get; set; }

        /// <summary>
        /// QSYNCPRCERTCLASS character(21) 
        /// </summary>
        public string QSYNCPRCERTCLASS { get; set; }

        /// <summary>
        /// PRSHIFT character(21) 
        /// </summary>
        public string PRSHIFT { get; set; }

        /// <summary>
        /// QSYNCPRSHIFT character(21) 
        /// </summary>
        public string QSYNCPRSHIFT { get; set; }

        /// <summary>
        /// PRMISC1 character(21) 
        /// </summary>
        public string PRMISC1 { get; set; }

        /// <summary>
        /// QSYNCPRMISC1 character(21) 
        /// </summary>
        public string QSYNCPRMISC1 { get; set; }

        /// <summary>
        /// PRMISC2 character(21) 
        /// </summary>
        public string PRMISC2 { get; set; }

        /// <summary>
        /// QSYNCPRMISC2 character(21) 
        /// </summary>
        public string QSYNCPRMISC2 { get; set; }

        /// <summary>
        /// PREMPLOYEE character(21) 
        /// </summary>
        public string PREMPLOYEE { get; set; }

        /// <summary>
        /// PRDEPT character(21) 
        /// </summary>
        public string PRDEPT { get; set; }

        /// <summary>
        /// QSYNCPRDEPT character(21) 
        /// </summary>
        public string QSYNCPRDEPT { get; set; }

        /// <summary>
        /// DEFSTARTTIME sparevalue 
        /// </summary>
        public TimeSpan? DEFSTARTTIME { get; set; }

        /// <summary>
        /// NORMALENDTIME sparevalue 
        /// </summary>
        public TimeSpan? NORMALENDTIME { get; set; }

        /// <summary>
        /// QWORKSATURDAY character(1) 
        /// </summary>
        public string QWORKSATURDAY { get; set; }

        /// <summary>
        /// QWORKSUNDAY character(1) 
        /// </summary>
        public string QWORKSUNDAY { get; set; }

        /// <summary>
        /// DEFREPAIRNBR integer 
        /// </summary>
        public int? DEFREPAIRNBR { get; set; }

        /// <summary>
        /// QUSEEMPWORKLOCALE character(1) 
        /// </summary>
        public string QUSEEMPWORKLOCALE { get; set; }

        /// <summary>
        /// QSYNCUSEWORKLOCAL character(1) 
        /// </summary>
        public string QSYNCUSEWORKLOCAL { get; set; }

        /// <summary>
        /// PRPAYGROUP character(16) 
        /// </summary>
        public string PRPAYGROUP { get; set; }

        /// <summary>
        /// QEXCLUDECERT character(1) 
        /// </summary>
        public string QEXCLUDECERT { get; set; }

        /// <summary>
        /// ATROADLATITUDE integer 
        /// </summary>
        public int? ATROADLATITUDE { get; set; }

        /// <summary>
        /// ATROADLONGITUDE integer 
        /// </summary>
        public int? ATROADLONGITUDE { get; set; }

        /// <summary>
        /// QUSESATROAD character(1) 
        /// </summary>
        public string QUSESATROAD { get; set; }

        /// <summary>
        /// QUSESSERVMESSAGING character(1) 
        /// </summary>
        public string QUSESSERVMESSAGING { get; set; }

        /// <summary>
        /// QWARNEMPOVERBOOK character(1) 
        /// </summary>
        public string QWARNEMPOVERBOOK { get; set; }

        /// <summary>
        /// DBOARDVIEWOPT integer 
        /// </summary>
        public int? DBOARDVIEWOPT { get; set; }

        /// <summary>
        /// QTAKESLUNCH character(1) 
        /// </summary>
        public string QTAKESLUNCH { get; set; }

        /// <summary>
        /// LUNCHSTARTTIME sparevalue 
        /// </summary>
        public TimeSpan? LUNCHSTARTTIME { get; set; }

        /// <summary>
        /// LUNCHENDTIME sparevalue 
        /// </summary>
        public TimeSpan? LUNCHENDTIME { get; set; }

    }
}
