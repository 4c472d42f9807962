/*
 * Carries the header fields, lines and attachment references of an AP unapproved invoice request,
 * and writes the header row to APUI. InsertIntoUnapprovedInvoiceHeader sends the header properties
 * as Dapper parameters by name, turns the SeparatePay and PayOverride booleans into 'Y' or 'N',
 * then reads back the new row's KeyID and stores it on the request. Callers that insert
 * attachments depend on that stored KeyID, so the header insert has to run first.
 */
using System;
using System.Collections.Generic;
using Dapper;
using System.Data;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models
{
	public class CreateApUnapprovedInvoiceRequest
	{
		#region Header Properties

		public int APCo { get; set; }
		public DateTime UIMth { get; set; }

		public int UISeq { get; set; }
		public int VendorGroup { get; set; }
		public int? Vendor { get; set; }
		public string APRef { get; set; }
		public string Description { get; set; }
		public DateTime? InvDate { get; set; }
		public DateTime? DiscDate { get; set; }
		public DateTime? DueDate { get; set; }
		public decimal InvTotal { get; set; }
		public string HoldCode { get; set; }
		public string PayControl { get; set; }
		public string PayMethod { get; set; }
		public int? CMCo { get; set; }
		public int? CMAcct { get; set; }
		public string V1099YN { get; set; }
		public string V1099Type { get; set; }
		public int? V1099Box { get; set; }
		public bool PayOverride { get; set; }
		public string PayName { get; set; }
		public string PayAddress { get; set; }
		public string PayCity { get; set; }
		public string PayState { get; set; }
		public string PayZip { get; set; }
		public DateTime? InUseMth { get; set; }
		public int? InUseBatchId { get; set; }
		public string PayAddInfo { get; set; }
		public string DocName { get; set; }
		public bool SeparatePay { get; set; }
		public string Notes { get; set; }
		public Guid? UniqueAttchID { get; set; }
		public int? AddressSeq { get; set; }
		public long KeyID { get; set; }
		public string PayCountry { get; set; }
		public string ReviewerGroup { get; set; }
		public long? SLKeyID { get; set; }

		#endregion

		/// <summary>
		/// Each line is inserted separately by the command after the header; line types must be 1
		/// to 8 to pass the command's basic checks.
		/// </summary>
		public List<ApUnapprovedInvoiceLine> InvoiceLines { get; set; }
		public List<CreateApUnapprovedInvoiceAttachment> Attachments { get; set; }

		public long InsertIntoUnapprovedInvoiceHeader(IDbConnection dbConnection, IDbTransaction transaction)
		{
			const string insertSql =

			@"insert INTO APUI 
		
([APCo],[UIMth],[CMCo],[InUseMth],[InUseBatchId],

[UISeq],[VendorGroup],[Vendor],[APRef],[ReviewerGroup],

[Description],[InvDate],[DiscDate],[DueDate],[InvTotal],

[HoldCode],[PayControl],[PayMethod],[CMAcct],[SeparatePayYN],

[V1099YN],[V1099Type],[V1099Box],[AddressSeq],[PayOverrideYN],

[PayName],[PayAddInfo],[PayAddress],[PayCity],[PayState],[PayZip],

[PayCountry],[Notes],[SLKeyID])

values

(@APCo,@UIMth,@CMCo,@InUseMth,@InUseBatchId,

@UISeq,@VendorGroup,@Vendor,@APRef,@ReviewerGroup,

@Description,@InvDate,@DiscDate,@DueDate,@InvTotal,

@HoldCode,@PayControl,@PayMethod,@CMAcct, CASE WHEN @SeparatePay = 1 THEN 'Y' ELSE 'N' END,

@V1099YN,@V1099Type,@V1099Box,@AddressSeq, CASE WHEN @PayOverride = 1 THEN 'Y' ELSE 'N' END,

@PayName,@PayAddInfo,@PayAddress,@PayCity,@PayState,@PayZip,

@PayCountry,@Notes,@SLKeyID)";

			// The request object itself is the parameter template, so each @Name in the SQL is
			// bound from the property of the same name.
			var param = new DynamicParameters(this);

			dbConnection.Execute(insertSql, param, transaction);
			// APCo, UIMth and UISeq identify the new row; QuerySingle throws if zero or more than
			// one row matches, which aborts the caller's transaction.
			var keyId = dbConnection.QuerySingle<long>("Select KeyID FROM APUI WHERE APCo = @APCo AND UIMth = @UIMth AND UISeq = @UISeq;", this, transaction);

			KeyID = keyId;
			return KeyID;
		}

		/// <summary>
		/// UploadedFileId is the id used to fetch the file's bytes through the API; FileName
		/// supplies the stored original name and the extension.
		/// </summary>
		public class CreateApUnapprovedInvoiceAttachment
		{
			public int UploadedFileId { get; set; }
			public string Description { get; set; }
			public string FileName { get; set; }
		}
	}
}
