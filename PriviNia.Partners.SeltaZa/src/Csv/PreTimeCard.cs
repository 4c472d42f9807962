/*
 * Defines the pre-time-card CSV row and a CsvHelper map that gives each column a title instead of
 * a position. Because there are no Index calls, the order of the Map calls sets the column order.
 * The Name strings become the header-line text when a writer emits one, and they are the titles
 * matched when reading. CsvMapper.ToCsvModel fills the row from an import record, reformatting the
 * batch code, cost type, date and message line.
 */
using System;
using CsvHelper.Configuration;

namespace PriviNia.Partners.SeltaZa.Csv
{
    public class PreTimeCard
    {
        public string BatchCode { get; set; }
        public string EmployeeCode { get; set; }
        public string Department { get; set; }
        public string PayType { get; set; }
        /// <summary>
        /// Hours is a non-nullable double, so it always writes a number, 0 when unset. The nullable
        /// numeric fields below write empty fields when null.
        /// </summary>
        public double Hours { get; set; }
        public string Job { get; set; }
        public string Phase { get; set; }
        /// <summary>
        /// Set by the mapper to "L" when Job is non-null and to "" when Job is null.
        /// </summary>
        public string CostType { get; set; }
        public string Date { get; set; }
        /// <summary>
        /// The mapper has already removed commas and replaced newline sequences with ".. ".
        /// </summary>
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
        public string Companycode { get; set; }
        public decimal? Payrate { get; set; }
        public string Equipmentcostcategory { get; set; }
        public string Crewnumber { get; set; }
        public string Costcenter { get; set; }
        public string Workorder { get; set; }
        public string Siteequipment { get; set; }
        public double? Sitecomponent { get; set; }
        public string Contract { get; set; }
        public string Equipmentworkorder { get; set; }
        public string Billingcode { get; set; }
        public decimal? Billingrate { get; set; }
    }

    public sealed class PreTimeCardCsvMap : ClassMap<PreTimeCard>
    {
        public PreTimeCardCsvMap()
        {
            // Titles must stay exactly as written, asterisks and punctuation included, because
            // reading by header text matches them character for character.
            Map(m => m.BatchCode).Name("Batch Code");
            Map(m => m.EmployeeCode).Name("Employee Code");
            Map(m => m.Department).Name("Department");
            Map(m => m.PayType).Name("Pay Type");
            Map(m => m.Hours).Name("Hours");
            Map(m => m.Job).Name("Job");
            Map(m => m.Phase).Name("Phase");
            Map(m => m.CostType).Name("Cost Type");
            Map(m => m.Date).Name("Date");
            Map(m => m.MessageLine).Name("Message Line");
            Map(m => m.PayRateLevel).Name("Pay Rate Level");
            Map(m => m.WageCode).Name("Wage Code");
            Map(m => m.UnionCodePaygroup).Name("Union Code / Pay group");
            Map(m => m.WorkersComp).Name("Worker's Comp");
            Map(m => m.StateTaxCode).Name("State Tax Code");
            Map(m => m.CountyTaxCode).Name("County Tax Code");
            Map(m => m.LocalTaxCode).Name("Local Tax Code");
            Map(m => m.EquipmentCode).Name("Equipment Code**");
            Map(m => m.EquipmentHours).Name("Equipment Hours");
            Map(m => m.Quantity).Name("Quantity***");
            Map(m => m.Companycode).Name("Company code");
            Map(m => m.Payrate).Name("Pay rate");
            Map(m => m.Equipmentcostcategory).Name("Equipment cost category");
            Map(m => m.Crewnumber).Name("Crew number");
            Map(m => m.Costcenter).Name("Cost center");
            Map(m => m.Workorder).Name("Work order");
            Map(m => m.Siteequipment).Name("Site equipment");
            Map(m => m.Sitecomponent).Name("Site component");
            Map(m => m.Contract).Name("Contract");
            Map(m => m.Equipmentworkorder).Name("Equipment work order");
            Map(m => m.Billingcode).Name("Billing code");
            Map(m => m.Billingrate).Name("Billing rate");
        }
    }
}
