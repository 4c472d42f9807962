/*
 * Holds one record of company-level settings as a plain property bag that Newtonsoft.Json reads
 * and writes. Each JsonProperty fixes the wire name, so renaming a C# property does not change the
 * JSON. There is no logic: values pass in and out unchanged, and the two attribute kinds act at
 * different times. NullValueHandling.Ignore affects only Json.NET, dropping null members on write
 * and skipping JSON nulls on read. MaxLength is metadata that only a DataAnnotations validator or
 * another consumer that reads it will check. Non-nullable value members fall back to their type
 * defaults when the JSON lacks them.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PM
{
	/// <summary>
	/// All setters are public and nothing is checked on assignment, so an instance can hold any mix
	/// of values, including strings longer than their MaxLength; code that fills or consumes it
	/// must run validation itself if the caps matter.
	/// </summary>
	public class CompanyParameter
	{
		/// <summary>
		/// A plain int with no null handling: when the payload has no PMCo it stays 0, and a JSON
		/// null here makes Json.NET throw because null cannot convert to Int32. It is always
		/// written, even when 0.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("PMCo")]
		public int PMCo
		{
			get;
			set;
		}

		/// <summary>
		/// One-character flags like this one carry no NullValueHandling, so an unset value is
		/// written as "APInUse": null rather than left out. MaxLength(1) is not applied while
		/// deserializing: "YES" reads in unchanged and is only rejected by something like
		/// Validator.TryValidateObject with validateAllProperties set to true.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("APInUse")]
		[MaxLength(1)]
		public string APInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SLInUse")]
		[MaxLength(1)]
		public string SLInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POInUse")]
		[MaxLength(1)]
		public string POInUse
		{
			get;
			set;
		}

		/// <summary>
		/// A nullable int with Ignore: when null the member is omitted from output, and on input a
		/// JSON null and a missing member both leave it null, so the two cases cannot be told apart
		/// after reading.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("APCo",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? APCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("INInUse")]
		[MaxLength(1)]
		public string INInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("INCo",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? INCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MSInUse")]
		[MaxLength(1)]
		public string MSInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MSCo",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? MSCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("PRInUse")]
		[MaxLength(1)]
		public string PRInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("PRCo",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? PRCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("EMInUse")]
		[MaxLength(1)]
		public string EMInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("EMCo",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? EMCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("PhaseGroup",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? PhaseGroup
		{
			get;
			set;
		}

		/// <summary>
		/// SLCostType and the later SLCostType2 are separate nullable values; nothing here requires
		/// one when the other is set.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SLCostType",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SLCostType
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MtlCostType",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? MtlCostType
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SigPartJob")]
		[MaxLength(1)]
		public string SigPartJob
		{
			get;
			set;
		}

		/// <summary>
		/// The three SigChars values are independent nullable ints; nothing here ties them to the
		/// PONo, MONo or SLNo flags or checks their range, so a negative count passes through as
		/// is.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SigCharsPO",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SigCharsPO
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SigCharsMO",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SigCharsMO
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SigCharsSL",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SigCharsSL
		{
			get;
			set;
		}

		/// <summary>
		/// A string capped at one character by MaxLength; like the other flags without Ignore it
		/// serializes as null when unset.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SLNo")]
		[MaxLength(1)]
		public string SLNo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SLCharsProject",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SLCharsProject
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SLCharsVendor",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SLCharsVendor
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("PONo")]
		[MaxLength(1)]
		public string PONo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POCharsProject",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? POCharsProject
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POCharsVendor",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? POCharsVendor
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MONo")]
		[MaxLength(1)]
		public string MONo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MOCharsProject",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? MOCharsProject
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike most one-character flags this one uses NullValueHandling.Ignore, so a null is
		/// left out of output instead of written as null; a reader of that JSON sees the member
		/// missing, not null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("PhaseDescYN",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(1)]
		public string PhaseDescYN
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("VendorGroup",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? VendorGroup
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("OurFirm",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? OurFirm
		{
			get;
			set;
		}

		/// <summary>
		/// SLSeqLen, POSeqLen and MOSeqLen, like the StartSeq values further down, are nullable and
		/// unchecked; no relation between a length and its start value is enforced here.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SLSeqLen",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SLSeqLen
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POSeqLen",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? POSeqLen
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MOSeqLen",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? MOSeqLen
		{
			get;
			set;
		}

		/// <summary>
		/// Non-nullable like PMCo: always serialized, 0 when the JSON lacked it, and a JSON null
		/// causes a deserialization error rather than a default.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SLCT1Option")]
		public int SLCT1Option
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SLCostType2",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SLCostType2
		{
			get;
			set;
		}

		/// <summary>
		/// Handled exactly like SLCT1Option.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("MTCT1Option")]
		public int MTCT1Option
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POSigPartJob")]
		[MaxLength(1)]
		public string POSigPartJob
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MOGroupByLoc")]
		[MaxLength(1)]
		public string MOGroupByLoc
		{
			get;
			set;
		}

		/// <summary>
		/// Capped at six characters, as are FinalStatus and RFIStatus, and omitted from output when
		/// null. For example, a four-character value passes a DataAnnotations check and a
		/// seven-character one fails it, while Json.NET accepts both.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("BeginStatus",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(6)]
		public string BeginStatus
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("FinalStatus",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(6)]
		public string FinalStatus
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("APVendUpdYN")]
		[MaxLength(1)]
		public string APVendUpdYN
		{
			get;
			set;
		}

		/// <summary>
		/// A ten-character cap, shared with ProjSpreadOption and VFETemplate; null is omitted from
		/// output here.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("DocTrackView",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string DocTrackView
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("RQInUse")]
		[MaxLength(1)]
		public string RQInUse
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POCreate")]
		[MaxLength(1)]
		public string POCreate
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MOCreate")]
		[MaxLength(1)]
		public string MOCreate
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SLStartSeq",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SLStartSeq
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POStartSeq",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? POStartSeq
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MOStartSeq",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? MOStartSeq
		{
			get;
			set;
		}

		/// <summary>
		/// ShowCostType1 through ShowCostType10 are ten separate nullable ints rather than a
		/// collection, so each is serialized under its own name and only the non-null ones appear
		/// in output; code that walks them has to name all ten.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ShowCostType1",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType1
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType2",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType2
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType3",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType3
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType4",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType4
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType5",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType5
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType6",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType6
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType7",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType7
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType8",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType8
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType9",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType9
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ShowCostType10",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? ShowCostType10
		{
			get;
			set;
		}

		/// <summary>
		/// The largest string cap in the class at fifty characters; omitted from output when null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("FaxServerName",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(50)]
		public string FaxServerName
		{
			get;
			set;
		}

		/// <summary>
		/// The DocHist flags that follow share the one-character, no-Ignore pattern, so each is
		/// written to output even when null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("DocHistACO")]
		[MaxLength(1)]
		public string DocHistACO
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistDrawing")]
		[MaxLength(1)]
		public string DocHistDrawing
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistInspect")]
		[MaxLength(1)]
		public string DocHistInspect
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistOtherDoc")]
		[MaxLength(1)]
		public string DocHistOtherDoc
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistPCO")]
		[MaxLength(1)]
		public string DocHistPCO
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistPunchList")]
		[MaxLength(1)]
		public string DocHistPunchList
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistRFI")]
		[MaxLength(1)]
		public string DocHistRFI
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistRFQ")]
		[MaxLength(1)]
		public string DocHistRFQ
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistSubmittal")]
		[MaxLength(1)]
		public string DocHistSubmittal
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistTestLog")]
		[MaxLength(1)]
		public string DocHistTestLog
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistTransmittal")]
		[MaxLength(1)]
		public string DocHistTransmittal
		{
			get;
			set;
		}

		/// <summary>
		/// The Audit flags that follow use the same pattern: one character at most by annotation,
		/// written as null when unset.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("AuditCoParams")]
		[MaxLength(1)]
		public string AuditCoParams
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditDailyLogs")]
		[MaxLength(1)]
		public string AuditDailyLogs
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMCA")]
		[MaxLength(1)]
		public string AuditPMCA
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMEC")]
		[MaxLength(1)]
		public string AuditPMEC
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMEH")]
		[MaxLength(1)]
		public string AuditPMEH
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMFM")]
		[MaxLength(1)]
		public string AuditPMFM
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMIM")]
		[MaxLength(1)]
		public string AuditPMIM
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMMF")]
		[MaxLength(1)]
		public string AuditPMMF
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMMM")]
		[MaxLength(1)]
		public string AuditPMMM
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMNR")]
		[MaxLength(1)]
		public string AuditPMNR
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMPA")]
		[MaxLength(1)]
		public string AuditPMPA
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMPC")]
		[MaxLength(1)]
		public string AuditPMPC
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMPF")]
		[MaxLength(1)]
		public string AuditPMPF
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMPL")]
		[MaxLength(1)]
		public string AuditPMPL
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMPM")]
		[MaxLength(1)]
		public string AuditPMPM
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMPN")]
		[MaxLength(1)]
		public string AuditPMPN
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMSL")]
		[MaxLength(1)]
		public string AuditPMSL
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AuditPMTH")]
		[MaxLength(1)]
		public string AuditPMTH
		{
			get;
			set;
		}

		/// <summary>
		/// The only string here with no MaxLength, so DataAnnotations applies no length check to
		/// it; it is omitted when null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("Notes",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public string Notes
		{
			get;
			set;
		}

		/// <summary>
		/// A nullable Guid: a JSON string in a Guid form Json.NET accepts becomes the value, while
		/// a null or missing member leaves it null, and a null is omitted on write.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("UniqueAttchID",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public Guid? UniqueAttchID
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("UseApprSubCo")]
		[MaxLength(1)]
		public string UseApprSubCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("AttachBatchReportsYN")]
		[MaxLength(1)]
		public string AttachBatchReportsYN
		{
			get;
			set;
		}

		/// <summary>
		/// The C# name KeyId differs from the wire name KeyID only in case; the attribute keeps
		/// output as "KeyID". As a long with no Ignore, it is written as 0 when unset and a JSON
		/// null fails deserialization.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("KeyID")]
		public long KeyId
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MatlPhaseDesc")]
		[MaxLength(1)]
		public string MatlPhaseDesc
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POAddOrigOpen")]
		[MaxLength(1)]
		public string POAddOrigOpen
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("POAddChgOpen")]
		[MaxLength(1)]
		public string POAddChgOpen
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("MatlCostType2",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? MatlCostType2
		{
			get;
			set;
		}

		/// <summary>
		/// The C# casing differs from the wire name "SLItemCOAutoAdd", as with SLItemCoManual and
		/// DocHistSubCo below; a serializer or query that goes by property name instead of this
		/// attribute will see the C# spelling.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SLItemCOAutoAdd")]
		[MaxLength(1)]
		public string SLItemCoAutoAdd
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SLItemCOManual")]
		[MaxLength(1)]
		public string SLItemCoManual
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistSubCO")]
		[MaxLength(1)]
		public string DocHistSubCo
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("RFIStatus",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(6)]
		public string RFIStatus
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistPOCONum")]
		[MaxLength(1)]
		public string DocHistPOCONum
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("LockDownACOItems")]
		[MaxLength(1)]
		public string LockDownACOItems
		{
			get;
			set;
		}

		/// <summary>
		/// The three SubmittalReviewDays counts are nullable and unbounded here; a negative or very
		/// large number deserializes without complaint.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("SubmittalReviewDaysResponsibleFirm",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SubmittalReviewDaysResponsibleFirm
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SubmittalReviewDaysApprovingFirm",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SubmittalReviewDaysApprovingFirm
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("SubmittalReviewDaysRequestingFirm",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		public int? SubmittalReviewDaysRequestingFirm
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("DocHistSubmittalRegister")]
		[MaxLength(1)]
		public string DocHistSubmittalRegister
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjMethod")]
		[MaxLength(1)]
		public string ProjMethod
		{
			get;
			set;
		}

		/// <summary>
		/// A non-nullable decimal that is read and written through the DecimalConverter named in
		/// the attribute instead of Json.NET's built-in decimal handling, so the accepted input
		/// forms and the output format depend on that converter. With no Ignore it is always
		/// written, and it is 0 when missing.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ProjMinPct")]
		[Newtonsoft.Json.JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
		public decimal ProjMinPct
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjInactivePhases")]
		[MaxLength(1)]
		public string ProjInactivePhases
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjPostForecast")]
		[MaxLength(1)]
		public string ProjPostForecast
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjJobInMultiBatch")]
		[MaxLength(1)]
		public string ProjJobInMultiBatch
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjResDetOpt")]
		[MaxLength(1)]
		public string ProjResDetOpt
		{
			get;
			set;
		}

		/// <summary>
		/// The wire name "ProjRemainUCOpt" differs in case from the C# name ProjRemainUcOpt.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ProjRemainUCOpt")]
		[MaxLength(1)]
		public string ProjRemainUcOpt
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjPercent")]
		[MaxLength(1)]
		public string ProjPercent
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjOverUnder")]
		[MaxLength(1)]
		public string ProjOverUnder
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("ProjRemain")]
		[MaxLength(1)]
		public string ProjRemain
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the one-character Proj flags around it, this is capped at ten characters; it has
		/// no Ignore, so null is written out.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ProjSpreadOption")]
		[MaxLength(10)]
		public string ProjSpreadOption
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("RevProjOpt")]
		[MaxLength(1)]
		public string RevProjOpt
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("VFETemplate",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(10)]
		public string VFETemplate
		{
			get;
			set;
		}

		/// <summary>
		/// Among the properties starting with Proj, only this one uses Ignore, so a null is left
		/// out of output while its neighbours are written as null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ProjRemainUnitsOption",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(1)]
		public string ProjRemainUnitsOption
		{
			get;
			set;
		}

		/// <summary>
		/// This and PCODetailNotesCopyPOCO are one-character flags that use Ignore, so unset values
		/// are absent from output rather than null.
		/// </summary>
		[Newtonsoft.Json.JsonProperty("PCODetailNotesCopySUBCO",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(1)]
		public string PCODetailNotesCopySUBCO
		{
			get;
			set;
		}

		[Newtonsoft.Json.JsonProperty("PCODetailNotesCopyPOCO",NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
		[MaxLength(1)]
		public string PCODetailNotesCopyPOCO
		{
			get;
			set;
		}

		/// <summary>
		/// Json.NET uses this parameterless constructor to create the instance before setting
		/// properties. Declaring it explicitly keeps it present even if another constructor exists,
		/// since C# stops generating one when any constructor is declared. It leaves every member
		/// at its default: strings and nullable values null, ints, the long and the decimal zero.
		/// </summary>
		public CompanyParameter()
		{
		}
	}
}
