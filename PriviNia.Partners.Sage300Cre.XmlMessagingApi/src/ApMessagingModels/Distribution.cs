/*
 * Models one distribution line of an invoice as a single element, with each property written as an
 * attribute of the same name. All values are strings, including amounts, percents and dates, so
 * they are written exactly as the caller formats them and nothing here converts them to numbers or
 * dates. XmlSerializer leaves out any attribute whose property is null, so only the fields a
 * caller sets appear in the message.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Distribution
    {
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>
        /// This is plain text rather than a number, so the caller chooses the decimal places and
        /// separators, and the value is not checked here.
        /// </summary>
        [XmlAttribute]
        public string Amount { get; set; }

        [XmlAttribute]
        public string TaxGroup { get; set; }

        [XmlAttribute]
        public string Tax { get; set; }

        [XmlAttribute]
        public string TaxLiability { get; set; }

        [XmlAttribute]
        public string DiscountOffered { get; set; }

        [XmlAttribute]
        public string Retainage { get; set; }

        [XmlAttribute]
        public string MiscDeduction { get; set; }

        [XmlAttribute]
        public string MiscDeduction2Percent { get; set; }

        [XmlAttribute]
        public string Exempt1099 { get; set; }

        [XmlAttribute]
        public string Authorization { get; set; }

        [XmlAttribute]
        public string JointPayee { get; set; }

        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string ExpenseAccount { get; set; }

        [XmlAttribute]
        public string PayableAccount { get; set; }

        /// <summary>
        /// The JC-prefixed attributes through JCDraw form one group, followed by the BL, EQ and PM
        /// groups. Like every other attribute here, each one is left out when null.
        /// </summary>
        [XmlAttribute]
        public string JCJob { get; set; }

        [XmlAttribute]
        public string JCExtra { get; set; }

        [XmlAttribute]
        public string JCCostCode { get; set; }

        [XmlAttribute]
        public string JCCategory { get; set; }

        [XmlAttribute]
        public string JCCommitment { get; set; }

        [XmlAttribute]
        public string JCCommitmentItem { get; set; }

        [XmlAttribute]
        public string JCUnits { get; set; }

        [XmlAttribute]
        public string JCUnitCost { get; set; }

        [XmlAttribute]
        public string JCDraw { get; set; }

        [XmlAttribute]
        public string BLStandardItem { get; set; }

        [XmlAttribute]
        public string EQID { get; set; }

        [XmlAttribute]
        public string EQCostCode { get; set; }

        [XmlAttribute]
        public string EQMiscEntry1 { get; set; }

        [XmlAttribute]
        public string EQMiscEntryUnits1 { get; set; }

        [XmlAttribute]
        public string EQMiscEntry2 { get; set; }

        [XmlAttribute]
        public string EQMiscEntryUnits2 { get; set; }

        [XmlAttribute]
        public string EQMeter { get; set; }

        [XmlAttribute]
        public string PMTenant { get; set; }

        [XmlAttribute]
        public string PMLease { get; set; }

        [XmlAttribute]
        public string PMLeaseRevision { get; set; }

        [XmlAttribute]
        public string PMProperty { get; set; }

        [XmlAttribute]
        public string PMUnit { get; set; }

        [XmlAttribute]
        public string PMChargeType { get; set; }

        /// <summary>
        /// The date is held as a string, so its format is whatever text the caller supplies.
        /// </summary>
        [XmlAttribute]
        public string PMChargeDate { get; set; }

        [XmlAttribute]
        public string PMItemID { get; set; }

        [XmlAttribute]
        public string PMChargeDescription { get; set; }

        [XmlAttribute]
        public string PMMarkupPercent { get; set; }

        [XmlAttribute]
        public string PMMarkupAmount { get; set; }

        [XmlAttribute]
        public string PMMarkupChargeType { get; set; }
    }
}
