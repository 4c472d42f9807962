/*
 * Checks a request to create an unapproved invoice by calling three stored procedures on the
 * connection of the caller's transaction, and turns each rejection into a request-level
 * ErrorDescription. Each private check reads the procedure's return code, treats zero as valid and
 * otherwise passes the procedure's output message back through ValidationProcResult.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.InvoiceValidation
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Dapper;
	using PriviNia.Core.Commands;
	using Models;

	public class ApUnapprovedInvoiceValidator
	{
		/// <summary>
		/// Every check runs even after an earlier one fails, so the list holds zero to three
		/// errors, each tagged with its request field; an empty list means the request passed.
		/// </summary>
		public IEnumerable<ErrorDescription> Validate(CreateApUnapprovedInvoiceRequest invoice, IDbTransaction trans)
		{
			var errors = new List<ErrorDescription>();

			//Validates ApRef uniqueness
			var validationProcResult = this.ValidateApRefUniqueness(
				invoice.APCo,
				(int)invoice.Vendor,
				invoice.APRef,
				invoice.UIMth,
				invoice.UISeq.ToString(),
				invoice.VendorGroup,
				trans);

			if (!validationProcResult.IsValid)
			{
				errors.Add(new ErrorDescription
				{
					SourceType = SourceType.Request,
					DescriptionType = ErrorDescriptionType.Invalid,
					Messages = new[] { $"ApRef {invoice.APRef} is not unique. Stored Proc Error Text : {validationProcResult.ErrorMessage}" },
					SourcePath = "APRef"
				});
			}

			//Validates Invoice Month
			validationProcResult = this.ValidateInvoiceMonth(invoice.APCo, invoice.UIMth, trans);
			if (!validationProcResult.IsValid)
			{
				errors.Add(new ErrorDescription
				{
					SourceType = SourceType.Request,
					DescriptionType = ErrorDescriptionType.Invalid,
					Messages = new[] { $"Invoice month is not valid. {invoice.UIMth.ToString()}. Stored Proc Error Text : {validationProcResult.ErrorMessage}" },
					SourcePath = "UIMth"
				});
			}

			//Validates Review Group
			if (!string.IsNullOrWhiteSpace(invoice.ReviewerGroup))
			{
				// A null, empty or whitespace reviewer group is not checked at all, so it makes no
				// procedure call and adds no error.
				validationProcResult = this.ValidateReviewerGroup(invoice.ReviewerGroup, trans);
				if (!validationProcResult.IsValid)
				{
					errors.Add(new ErrorDescription
					{
						SourceType = SourceType.Request,
						DescriptionType = ErrorDescriptionType.Invalid,
						Messages = new[] { $"Reviewer group is not valid. Stored Proc Error Text : {validationProcResult.ErrorMessage}" },
						SourcePath = "ReviewerGroup"
					});
				}
			}

			return errors;
		}

		private ErrorDescription RequestRequiredFieldError(string path, string message)
		{
			return new ErrorDescription
			{
				SourcePath = path,
				SourceType = SourceType.Request,
				DescriptionType = ErrorDescriptionType.Required,
				Messages = new[] { message }
			};
		}

		/// <summary>
		/// rcode is registered as the return value and msg as a 255-character output, so both can
		/// be read back after Execute.
		/// </summary>
		private ValidationProcResult ValidateInvoiceMonth(int apco, DateTime uiMth, IDbTransaction trans)
		{
			var dbConnection = trans.Connection;

			// The month becomes the first day of its month at midnight, e.g. a value on the 17th
			// at noon becomes day 1 of that month and year, so any date within a month is checked
			// alike.
			var dynParams = new DynamicParameters(
				new {
					APCo = apco,
					UIMonth = new DateTime(uiMth.Year, uiMth.Month, 1)
				});
			dynParams.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			dynParams.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);

			const string proc = "bspAPUnappInvMonthVal";

			dbConnection.Execute(proc, dynParams, trans, commandType: CommandType.StoredProcedure);

			// The parameters can be read only after Execute returns; zero means accepted, and any
			// other code is a failure carrying the msg text.
			if (dynParams.Get<int>("@rcode") == 0)
			{
				return new ValidationProcResult
				{
					IsValid = true
				};
			}

			return new ValidationProcResult
			{
				IsValid = false,
				ErrorMessage = dynParams.Get<string>("@msg")
			};
		}

		/// <summary>
		/// Sends company, month reduced to day 1, sequence, vendor and vendor group with the
		/// reference; uiSeq is a string because Validate converts the numeric sequence with
		/// ToString.
		/// </summary>
		private ValidationProcResult ValidateApRefUniqueness(int apco, int vendor, string apRef, DateTime uiMth, string uiSeq, int vendorgroup, IDbTransaction trans)
		{
			var dbConnection = trans.Connection;

			var dynParams = new DynamicParameters(
				new {
					APCo = apco,
					UIMonth = new DateTime(uiMth.Year, uiMth.Month, 1),
					APRef = apRef,
					UISeq = uiSeq,
					Vendor = vendor,
					VendorGroup = vendorgroup
				});
			dynParams.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			dynParams.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			const string proc = "bspAPRefUniqueNoBatch";

			dbConnection.Execute(proc, dynParams, trans, commandType: CommandType.StoredProcedure);

			if (dynParams.Get<int>("@rcode") == 0)
			{
				return new ValidationProcResult
				{
					IsValid = true
				};
			}

			return new ValidationProcResult
			{
				IsValid = false,
				ErrorMessage = dynParams.Get<string>("@msg")
			};
		}

		private ValidationProcResult ValidateReviewerGroup(string reviewerGroup, IDbTransaction trans)
		{
			var dbConnection = trans.Connection;

			// Source is always the literal AP; parameters are matched by name, so their order here
			// does not matter.
			var dynParams = new DynamicParameters(new { ReviewerGroup = reviewerGroup, Source = "AP" });
			dynParams.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			dynParams.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			const string proc = "vspHQReviewerGroupVal";

			dbConnection.Execute(proc, dynParams, trans, commandType: CommandType.StoredProcedure);

			if (dynParams.Get<int>("@rcode") == 0)
			{
				return new ValidationProcResult
				{
					IsValid = true
				};
			}

			return new ValidationProcResult
			{
				IsValid = false,
				ErrorMessage = dynParams.Get<string>("@msg")
			};
		}

		private class ValidationProcResult
		{
			public bool IsValid { get; set; }
			public string ErrorMessage { get; set; }
		}
	}
}
