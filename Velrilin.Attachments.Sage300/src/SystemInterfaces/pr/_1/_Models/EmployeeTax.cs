#pragma warning disable CS0108  // Ignore NEW keyword not being used warning.

using System;
using Dapper;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models
{
    /// <summary>
    /// A data-only type with no constructor or logic, so every property starts out null. For
    /// example, if only Employee = "E1" and YTD_Tax = 12.5 are set, the output has just those two
    /// keys.
    /// </summary>
    public class EmployeeTax 
    {
		/// <summary>
		/// Each JsonProperty name repeats the property name. Renaming a C# property therefore
		/// leaves its JSON key unchanged, and renaming the attribute changes what other systems
		/// must send.
		/// </summary>
		[JsonProperty("Employee", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string Employee { get; set; }


		[JsonProperty("Tax_Level", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string Tax_Level { get; set; }


		[JsonProperty("Tax_ID", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string Tax_ID { get; set; }


		/// <summary>
		/// Unlike most string properties here, this one has no MaxLength, so validation places no
		/// limit on its length.
		/// </summary>
		[JsonProperty("Adj_Method", NullValueHandling = NullValueHandling.Ignore)]
		public string Adj_Method { get; set; }


		/// <summary>
		/// A null amount is left out when written; a zero amount is still written, because only
		/// null is ignored.
		/// </summary>
		[JsonProperty("Adj_Amount", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Adj_Amount { get; set; }


		[JsonProperty("Adj_Formula", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(25)]
		public string Adj_Formula { get; set; }


		[JsonProperty("Reciprocal_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string Reciprocal_Tax { get; set; }


		/// <summary>
		/// From here the amounts repeat as prior-period and current-period values for tax, taxable
		/// and subject-to, first by year and then by quarter. Each is set on its own, and nothing
		/// in this type keeps them consistent.
		/// </summary>
		[JsonProperty("Prior_Year_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Year_Tax { get; set; }


		[JsonProperty("YTD_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? YTD_Tax { get; set; }


		[JsonProperty("Prior_Year_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Year_Taxable { get; set; }


		[JsonProperty("YTD_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? YTD_Taxable { get; set; }


		[JsonProperty("Prior_Year_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Year_Subjectto { get; set; }


		[JsonProperty("YTD_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? YTD_Subjectto { get; set; }


		[JsonProperty("Prior_Qtr_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Qtr_Tax { get; set; }


		[JsonProperty("QTD_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? QTD_Tax { get; set; }


		[JsonProperty("Prior_Qtr_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Qtr_Taxable { get; set; }


		[JsonProperty("QTD_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? QTD_Taxable { get; set; }


		[JsonProperty("Prior_Qtr_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Qtr_Subjectto { get; set; }


		[JsonProperty("QTD_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? QTD_Subjectto { get; set; }


		/// <summary>
		/// The monthly group mixes the Prior_Month names with the VELTEVEX names; their JSON keys
		/// match these names exactly as written.
		/// </summary>
		[JsonProperty("Prior_Month_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Month_Tax { get; set; }


		[JsonProperty("VELTEVEX_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? VELTEVEX_Tax { get; set; }


		[JsonProperty("Prior_Month_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Month_Taxable { get; set; }


		[JsonProperty("VELTEVEX_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? VELTEVEX_Taxable { get; set; }


		[JsonProperty("Prior_Month_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_Month_Subjectto { get; set; }


		[JsonProperty("VELTEVEX_Subjectto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? VELTEVEX_Subjectto { get; set; }


		/// <summary>
		/// The three transfer amounts follow the same pattern; the last one uses the shorter key
		/// Transfer_Subjto, so senders must use that exact spelling.
		/// </summary>
		[JsonProperty("Transfer_Tax", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Transfer_Tax { get; set; }


		[JsonProperty("Transfer_Taxable", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Transfer_Taxable { get; set; }


		[JsonProperty("Transfer_Subjto", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Transfer_Subjto { get; set; }


		/// <summary>
		/// Operator_Stamp, Date_Stamp and Time_Stamp are set only by whoever fills this object;
		/// nothing here fills them in automatically.
		/// </summary>
		[JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string Operator_Stamp { get; set; }


		/// <summary>
		/// Date_Stamp and Time_Stamp have no converter attribute, so Json.NET's default date and
		/// TimeSpan handling applies to them.
		/// </summary>
		[JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public DateTime? Date_Stamp { get; set; }


		[JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
		public TimeSpan? Time_Stamp { get; set; }


		/// <summary>
		/// The SUI hours and weeks are stored as decimals, so fractional values survive a round
		/// trip through JSON.
		/// </summary>
		[JsonProperty("Prior_QTD_SUI_Hours", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_QTD_SUI_Hours { get; set; }


		[JsonProperty("QTD_SUI_Hours", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? QTD_SUI_Hours { get; set; }


		[JsonProperty("Prior_QTD_SUI_Weeks", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? Prior_QTD_SUI_Weeks { get; set; }


		[JsonProperty("QTD_SUI_Weeks", NullValueHandling = NullValueHandling.Ignore)]
		[JsonConverter(typeof(DecimalConverter))]
		public decimal? QTD_SUI_Weeks { get; set; }


		/// <summary>
		/// Row_ID is capped at 36 characters by its annotation.
		/// </summary>
		[JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(36)]
		public string Row_ID { get; set; }


		/// <summary>
		/// Row_Version is kept as a string of up to 20 characters; this type does not compare or
		/// change it.
		/// </summary>
		[JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
		[MaxLength(20)]
		public string Row_Version { get; set; }

	}
}

#pragma warning restore CS0108  // restore NEW keyword not being used warning.
