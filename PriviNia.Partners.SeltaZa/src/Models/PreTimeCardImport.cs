/*
 * Holds one row of the pre time card import csv. Unlike the web service model, it uses double for
 * hours and quantities. Optional numbers use nullable types, so an absent value stays null rather
 * than becoming 0.
 */
using System;

namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// A pre-payroll time card row made from a conformed time entry, written out as a line of the pre time card import csv.
    /// </summary>
    public class PreTimeCardImport : SeltaZaBase
    {
        public string BatchCode { get; set; }

        public string EmployeeCode { get; set; }

        public string Department { get; set; }

        public string PayType { get; set; }

        /// <summary>
        /// Hours is a non-nullable double, so an unset entry reads 0, whereas EquipmentHours and
        /// Quantity below can be null.
        /// </summary>
        public double Hours { get; set; }

        public string Job { get; set; }

        public string Phase { get; set; }

        /// <summary>
        /// Date is not nullable, so an unset value is DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Date { get; set; }

        public string MessageLine { get; set; }

        public string PayRateLevel { get; set; }

        public string WageCode { get; set; }

        public string UnionCodePaygroup { get; set; }

        public string WorkersComp { get; set; }

        public string StateTaxCode { get; set; }

        public string CountyTaxCode { get; set; }

        public string LocalTaxCode { get; set; }

        public string EquipmentCode { get; set; }

        public double? EquipmentHours { get; set; }

        public double? Quantity { get; set; }

        public decimal? Payrate { get; set; }

        public string Equipmentcostcategory { get; set; }

        public string Crewnumber { get; set; }

        public string Costcenter { get; set; }

        public string Workorder { get; set; }

        public string Siteequipment { get; set; }

        /// <summary>
        /// Sitecomponent is a nullable double, while the other site and work order fields are
        /// strings.
        /// </summary>
        public double? Sitecomponent { get; set; }

        public string Contract { get; set; }

        public string Equipmentworkorder { get; set; }

        public string Billingcode { get; set; }

        public decimal? Billingrate { get; set; }

        public string SourceFilename { get; set; }
    }
}
