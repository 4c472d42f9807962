/*
 * Carries one employee row as flat, all-upper-case properties: contact details, hire and
 * termination dates, payroll and job-cost codes, and work and lunch times. Every value type is
 * nullable, so a missing column reads as null rather than zero. Many fields have a QSYNC-prefixed
 * string twin right after them. The class adds no logic beyond what Sage300CreBase brings.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.SM
{
    public class Employee_SM : Sage300CreBase
    {
        public int? EMPLOYEENBR { get; set; }

        public int? CENTERNBR { get; set; }

        public string NAME { get; set; }

        public string ADDRESS { get; set; }

        /// <summary>
        /// QSYNC twins follow the field they pair with, but the names do not always match exactly.
        /// QSYNCPRCERTCLASS follows PRCERTIFIEDCLASS, and QSYNCUSEWORKLOCAL follows
        /// QUSEEMPWORKLOCALE, so code that pairs twins by name must handle these two separately.
        /// </summary>
        public string QSYNCADDRESS { get; set; }

        public string ADDRESS2 { get; set; }

        public string QSYNCADDRESS2 { get; set; }

        public string CITY { get; set; }

        public string QSYNCCITY { get; set; }

        public string STATE { get; set; }

        public string QSYNCSTATE { get; set; }

        public string ZIP { get; set; }

        public string QSYNCZIP { get; set; }

        public int? COUNTRY { get; set; }

        public string PHONE { get; set; }

        public string QSYNCPHONE { get; set; }

        /// <summary>
        /// FAX, PAGER and EMAILADDR have no QSYNC twin.
        /// </summary>
        public string FAX { get; set; }

        public string PAGER { get; set; }

        public string EMAILADDR { get; set; }

        public int? DEPTNBR { get; set; }

        public string SSN { get; set; }

        public int? STOCKLOC { get; set; }

        public DateTime? BIRTHDATE { get; set; }

        public DateTime? HIREDATE { get; set; }

        public DateTime? TERMDATE { get; set; }

        public string TERMREASON { get; set; }

        public string JOBTITLE { get; set; }

        public string QSYNCJOBTITLE { get; set; }

        /// <summary>
        /// REGPAYRATE is a double?, so the rate is subject to binary floating-point rounding,
        /// unlike the decimal Amount in VendorInsurancePolicy.
        /// </summary>
        public double? REGPAYRATE { get; set; }

        public int? EMPSTATUS { get; set; }

        /// <summary>
        /// Q-prefixed fields such as QINACTIVE, QWORKSATURDAY and QTAKESLUNCH are strings, not
        /// bools, so callers compare their text rather than test a flag.
        /// </summary>
        public string QINACTIVE { get; set; }

        public int? PAGEDEVNBR { get; set; }

        public string SPARE { get; set; }

        public string PREXPORT { get; set; }

        public string ALIAS { get; set; }

        public string QPRSYNC { get; set; }

        /// <summary>
        /// PRREHIREDATE, HIREDATE and TERMDATE are independent DateTime? values, and nothing here
        /// checks their order, so a rehire date earlier than a termination date is accepted.
        /// </summary>
        public DateTime? PRREHIREDATE { get; set; }

        public string PRWORKSTATE { get; set; }

        public string QSYNCPRWORKSTATE { get; set; }

        public string PRWORKLOCAL { get; set; }

        public string QSYNCPRWORKLOCAL { get; set; }

        public string PRWCSTATE { get; set; }

        public string QSYNCPRWCSTATE { get; set; }

        public string PRWCCODE { get; set; }

        public string QSYNCPRWCCODE { get; set; }

        public string PRPAYID { get; set; }

        public string QSYNCPRPAYID { get; set; }

        public string JCJOB { get; set; }

        public string QSYNCJCJOB { get; set; }

        public string JCCOSTCODE { get; set; }

        public string QSYNCJCCOSTCODE { get; set; }

        public string PRUNION { get; set; }

        public string QSYNCPRUNION { get; set; }

        public string PRUNIONLOCAL { get; set; }

        public string QSYNCPRUNIONLOCAL { get; set; }

        public string PRUNIONCLASS { get; set; }

        public string QSYNCPRUNIONCLASS { get; set; }

        public string PRCERTIFIEDCLASS { get; set; }

        public string QSYNCPRCERTCLASS { get; set; }

        public string PRSHIFT { get; set; }

        public string QSYNCPRSHIFT { get; set; }

        public string PRMISC1 { get; set; }

        public string QSYNCPRMISC1 { get; set; }

        public string PRMISC2 { get; set; }

        public string QSYNCPRMISC2 { get; set; }

        public string PREMPLOYEE { get; set; }

        public string PRDEPT { get; set; }

        public string QSYNCPRDEPT { get; set; }

        /// <summary>
        /// Start, end and lunch times are kept as strings, not DateTime or TimeSpan, so no parsing
        /// or range check happens here.
        /// </summary>
        public string DEFSTARTTIME { get; set; }

        public string NORMALENDTIME { get; set; }

        public string QWORKSATURDAY { get; set; }

        public string QWORKSUNDAY { get; set; }

        public int? DEFREPAIRNBR { get; set; }

        public string QUSEEMPWORKLOCALE { get; set; }

        public string QSYNCUSEWORKLOCAL { get; set; }

        public string PRPAYGROUP { get; set; }

        public string QEXCLUDECERT { get; set; }

        /// <summary>
        /// Both coordinates are int?, so they hold whole numbers only.
        /// </summary>
        public int? ATROADLATITUDE { get; set; }

        public int? ATROADLONGITUDE { get; set; }

        public string QUSESATROAD { get; set; }

        public string QUSESSERVMESSAGING { get; set; }

        public string QWARNEMPOVERBOOK { get; set; }

        public int? DBOARDVIEWOPT { get; set; }

        public string QTAKESLUNCH { get; set; }

        public string LUNCHSTARTTIME { get; set; }

        public string LUNCHENDTIME { get; set; }
    }
}
