/*
 * Inserts an AP unapproved invoice, its lines and any uploaded attachments into a Viewpoint
 * database as one system command. ValidateAsync checks the connection config, the request and its
 * required fields, then applies system defaults and runs the full validator. ExecuteAsync then
 * writes the header, each line and the attachments inside a single SQL transaction. The header
 * insert must come first because it fills KeyID, which each attachment record points to.
 * Attachment bytes are fetched through the API and stored either in an attachment database or as
 * files under a directory built from Viewpoint's attachment settings.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Commands;
using PriviNia.Core.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.InvoiceConstruction;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.InvoiceValidation;
using PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices.Models;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Core;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands.ApUnapprovedInvoices
{
	[SystemCommand("Ap_Unapproved_Invoice_Command")]
	public class ApUnapprovedInvoiceCommand :
		SystemCommandRequestHandler<CreateApUnapprovedInvoiceRequest, ConnectionAndStandardConfigs>
	{
		public ApUnapprovedInvoiceCommand(ISystemCommandContext<CreateApUnapprovedInvoiceRequest, ConnectionAndStandardConfigs> context,
			IPriviNiaApiCommunicator apiCommunicator)
			: base(context)
		{
			// Used only to download the bytes of each uploaded attachment by its id.
			ApiCommunicator = apiCommunicator;
		}

		public IPriviNiaApiCommunicator ApiCommunicator { get; }

		public override async Task<SystemCommandResult> ExecuteAsync(CancellationToken cancellationToken)
		{
			var connectionString = Context.SystemConfig.ConnectionConfig.GetFullConnectionString();

			try
			{
				using (var conn = new SqlConnection(connectionString))
				{
					await conn.OpenAsync(cancellationToken);
					// Header, lines and attachment records share this transaction, so an exception
					// before Commit leaves the transaction uncommitted when it is disposed, and
					// none of these rows are kept.
					using (var trans = conn.BeginTransaction())
					{
						var request = Context.Request;

						// Must run before the attachments: it stores the new header's KeyID on the
						// request, and each attachment uses that KeyID as its related table key.
						request.InsertIntoUnapprovedInvoiceHeader(conn, trans);

						foreach (var invoiceLine in request.InvoiceLines)
						{
							invoiceLine.InsertIntoUnapprovedInvoiceLine(conn, trans);
						}

						// A null or empty attachment list skips the attachment configuration
						// lookup entirely, so an invoice without attachments needs no attachment
						// settings.
						if (request.Attachments?.Any() == true)
						{
							await InsertAttachmentsAsync(request, trans);
						}

						trans.Commit();

						return new SystemCommandResult(SystemCommandRequestResultType.Succeeded,
							"Ap Unapproved Invoice Successfully inserted : " + Context.Request.UISeq.ToString(),
							null);
					}
				}

			}
			catch (Exception ex)
			{
				// Any exception inside the try block, including the AttachmentException cases,
				// ends here as a single AppError result that carries the full exception text.
				return new SystemCommandResult(SystemCommandRequestResultType.FatalErrorDuringCommandExecution, null, new[]
				{
					new ErrorDescription{
						DescriptionType = ErrorDescriptionType.AppError,
						Messages = new[]{"Ap Unapproved Invoice Failed to Insert Due to a Critical Exception : " + ex?.ToString() },

					}
				});
			}
		}

		protected bool DoesVendorExist(IDbConnection conn, int vendorGroup, int? vendorCode)
		{
			// The CASE turns EXISTS into 1 or 0, which Dapper reads back as true or false.
			return conn.QuerySingle<bool>($@"SELECT CASE WHEN EXISTS (SELECT NULL FROM bAPVM WHERE VendorGroup = @vendorGroup AND Vendor = @vendorCode) THEN 1 ELSE 0 END",
				new { vendorCode, vendorGroup });
		}

		private ErrorDescription RequestRequiredFieldError(string path, string message)
		{
			return new ErrorDescription
			{
				SourcePath = path,
				SourceType = SourceType.Request,
				DescriptionType = ErrorDescriptionType.Required,
				Messages = new[]{message}
			};
		}

		public override async Task<IEnumerable<ErrorDescription>> ValidateAsync(CancellationToken cancellationToken)
		{
			try
			{
				// The null-conditional means a missing ConnectionConfig yields null, which falls
				// into the same required-config error as an empty string.
				var connectionString = Context.SystemConfig.ConnectionConfig?.GetFullConnectionString();

				if (string.IsNullOrEmpty(connectionString))
				{
					return new[]
					{
						new ErrorDescription
						{
							DescriptionType = ErrorDescriptionType.Required,
							SourceType = SourceType.SystemConfig,
							SourcePath = "ConnectionConfig",
							Messages = new []{ $"The database connection configuration for this subscriber does not exist. Please update the Viewpoint System Configuration and add the required connection information."}
						}

					};
				}

				if (Context.Request == null)
				{
					return new[]
					{
						new ErrorDescription
						{
							SourcePath = string.Empty,
							SourceType = SourceType.Request,
							DescriptionType = ErrorDescriptionType.Required,
							Messages = new []{ $"The request cannot be null."}
						}
					};
				}

				using (var conn = new SqlConnection(connectionString))
				{
					await conn.OpenAsync(cancellationToken);
					// These basic checks run on a plain connection before any defaults are
					// applied; if any fail, their errors are returned and neither the defaults nor
					// the full validator run.
					var requestValidationErrors = CheckForRequiredFieldsBeforeDefaultApplications(conn);
					if (requestValidationErrors.Any())
					{
						return requestValidationErrors;
					}

					// This transaction is never committed, so whatever the default applicator or
					// validator runs inside it is rolled back when it is disposed.
					using (var trans = conn.BeginTransaction())
					{
						var headerHelper = new ViewpointSqlHelper(connectionString);
						var helper = new DatabaseAccessors.ApInvoices.Unapproved.UnapprovedApInvoiceHelper();
						var defaultApplicator = new UnapprovedInvoiceSystemDefaultApplicator(
							headerHelper, helper, Context.SubscriberContext);

						var request = defaultApplicator.ApplyDefaultValuesToApUnapprovedInvoice(Context.Request, trans, trans.Connection);
						var validator = new ApUnapprovedInvoiceValidator();

						// The validator receives the request with defaults applied, not the raw
						// Context.Request.
						return validator.Validate(request, trans);
					}
				}
			}
			catch (Exception ex)
			{
				return new[]
				{
					new ErrorDescription
					{
						DescriptionType = ErrorDescriptionType.AppError,
						SourceType = SourceType.Request,
						Messages = new[]{ $"Request Validation failed completely: {ex}" }
					}
				};
			}
		}

		/// <summary>
		/// Collects every failure instead of stopping at the first one, so a caller sees all
		/// missing or unknown fields in one pass.
		/// </summary>
		private IEnumerable<ErrorDescription> CheckForRequiredFieldsBeforeDefaultApplications(IDbConnection conn)
		{
			var invoice = Context.Request;

			var errors = new List<ErrorDescription>();
            // An unset UIMth keeps DateTime.MinValue, so the default value counts as missing.
            if (invoice.UIMth == default(DateTime))
            {
                errors.Add(RequestRequiredFieldError(nameof(invoice.UIMth), "Batch month is required."));
            }

            // The vendor is looked up only when a code is given; VendorGroup is always used as
            // sent.
            if (invoice.Vendor != null)
			{
				if (!DoesVendorExist(conn, invoice.VendorGroup, invoice.Vendor))
				{

					errors.Add(RequestRequiredFieldError(nameof(invoice.Vendor),
						$"Vendor with group {invoice.VendorGroup} and code {invoice.Vendor} does not exist."));
				}
			}
			else
			{
				errors.Add(RequestRequiredFieldError(nameof(invoice.Vendor), "Vendor code is required."));
			}

			// An APCo of 0 counts as missing; any other value must match a row in bAPCO.
			if (invoice.APCo == 0)
			{
				errors.Add(RequestRequiredFieldError(nameof(invoice.APCo), $"AP Company is required."));
			}
			else
			{
				var company = conn.QuerySingleOrDefault<int?>(
					"SELECT APCo FROM bAPCO WHERE APCo = @APCo",
					new { invoice.APCo });

				if (company == null)
				{
					errors.Add(RequestRequiredFieldError(nameof(invoice.APCo), $"AP Company {invoice.APCo} does not exist."));
				}
			}

			if (invoice.InvoiceLines == null || !invoice.InvoiceLines.Any())
			{
				errors.Add(RequestRequiredFieldError(nameof(invoice.InvoiceLines),
					$"Please specify at least one line item."));
			}

			// A null line list becomes empty here, so the loop adds no errors beyond the one
			// already recorded above.
			var lines = invoice.InvoiceLines?.ToList() ?? new List<ApUnapprovedInvoiceLine>();
			foreach (var line in lines)
			{
				// The index goes into the error path, e.g. a bad type on the third line gives
				// "InvoiceLines[2].LineType".
				var index = lines.IndexOf(line);
				switch (line.LineType)
				{
					//valid
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
					case 7:
					case 8:
						// Only line types 1 to 8 are accepted; every other value, including 0,
						// fails.
						break;

					//fail
					default:
						errors.Add(RequestRequiredFieldError($"{nameof(invoice.InvoiceLines)}[{index}].{nameof(line.LineType)}",
							"Line type specified is invalid."));
						break;
				}
			}

			return errors;
		}

		private async Task InsertAttachmentsAsync(CreateApUnapprovedInvoiceRequest invoice, SqlTransaction trans)
		{
			var subscriberConfig = Context.SystemConfig;
			string attachmentDatabaseConnectionString = string.Empty;
			string actualAttachmentPath = string.Empty;
			string defaultAttachmentPath = string.Empty;
			var today = DateTime.Today;
			// Month without zero padding and four-digit year joined by a hyphen; it fills the %D
			// token of the target path.
			var entryDate = $"{today.Month}-{today.Year}";

			var attachmentDocManagementOptions = GetAttachmentConfiguration(trans);

			if (attachmentDocManagementOptions == null)
			{
				throw new AttachmentException("No Attachment Configuration could be found in Viewpoint.");
			}

			defaultAttachmentPath = attachmentDocManagementOptions.PermanentDirectory;
			var saveAttachmentsToDatabase = attachmentDocManagementOptions.SaveToDatabase;

			// Throws only when database storage is chosen and neither the subscriber config nor
			// Viewpoint supplies an attachment database name.
			if (saveAttachmentsToDatabase &&
			    string.IsNullOrWhiteSpace(subscriberConfig.AttachmentDatabaseName) &&
			    string.IsNullOrWhiteSpace(attachmentDocManagementOptions.AttachmentDatabaseName))
			{
				throw new AttachmentDatabaseNameException("No Attachment Database Name Configuration was present within " +
				                                          "Viewpoint itself or the Velrilin Viewpoint System Configuration. " +
				                                          "Please add the name of this Viewpoint customers AttachmentDb to the System Config.");
			}

			if (saveAttachmentsToDatabase)
			{
				// The attachment database is on the same server with the same credentials as the
				// main connection; only the database name differs, and the subscriber config's
				// name takes precedence over Viewpoint's.
				var attachmentDatabaseConnectionStringBuilder = new ConnectionString
				{
					Database = string.IsNullOrWhiteSpace(subscriberConfig.AttachmentDatabaseName)
						? attachmentDocManagementOptions.AttachmentDatabaseName
						: subscriberConfig.AttachmentDatabaseName,
					Password = subscriberConfig.ConnectionConfig.Password,
					Server = subscriberConfig.ConnectionConfig.Server,
					Username = subscriberConfig.ConnectionConfig.Username,
					IsTrustedConnection = false
				};

				attachmentDatabaseConnectionString = attachmentDatabaseConnectionStringBuilder.GetFullConnectionString();
			}
			else
			{
				if (string.IsNullOrWhiteSpace(defaultAttachmentPath))
				{
					throw new AttachmentException("Target Attachment Path could not be found in Viewpoint.");
				}

				const string formName = "APUnappInv";
				const string attachmentModule = "AP";
				actualAttachmentPath = SetUpTargetPath(
					attachmentDocManagementOptions,
					invoice.APCo,
					formName,
					attachmentModule,
					entryDate);

				// The directory is created once here, before any file is written, so each
				// attachment can be saved straight into it.
				CreateDirectoryIfNotExists(Path.Combine(defaultAttachmentPath, actualAttachmentPath));
			}

			var viewpointConnectionString = subscriberConfig.ConnectionConfig.GetFullConnectionString();
			var attachmentWriter = new AttachmentWriter(new VelrilinLogger(typeof(AttachmentWriter), Context.SubscriberContext.GetOrganizationId()), viewpointConnectionString);

			foreach (var attachment in invoice.Attachments)
			{
				// FileExtension is the text after the last dot, or the whole file name when there
				// is no dot.
				var hqAttachment = new HQAttachment
				{
					RelatedTableKeyId = invoice.KeyID,
					TableName = "APUI",

					Company = invoice.APCo,
					Description = attachment.Description,
					OrigFileName = attachment.FileName,
					FileExtension = attachment.FileName?.Split('.').Last(),

					FormName = "APUnappInv"
				};

				hqAttachment.RelatedTableKeyId = invoice.KeyID;

				try
				{
					var contents = await ApiCommunicator.GetUploadedFileBytesByIdAsync(attachment.UploadedFileId);
					if (contents.Any())
					{
						hqAttachment.File = contents;
					}
					else
					{
						// An upload that returns no bytes is skipped silently: no record is
						// written and no error is raised.
						continue;
					}
				}
				catch (InvalidOperationException ex)
				{
					// Only InvalidOperationException is wrapped; other exceptions from the API
					// call propagate unchanged to ExecuteAsync's handler.
					throw new AttachmentException("Could not get the uploaded file from the API.", ex);
				}

				KeyIdWrapper result;
				if (saveAttachmentsToDatabase)
				{
					result = attachmentWriter.WriteAttachmentToDatabase(
							hqAttachment,
							trans,
							attachmentDatabaseConnectionString
						);
				}
				else
				{
					var attachmentDirectory = Path.Combine(
						defaultAttachmentPath,
						actualAttachmentPath);
					// Path.GetFileName drops any directory parts from the original name, so only
					// the bare file name is joined onto the target directory.
					var attachmentFilePath = Path.Combine(
						attachmentDirectory,
						Path.GetFileName(hqAttachment.OrigFileName));

					// Rejects any name that still resolves outside the target directory once the
					// path is made absolute.
					if (!IsWithinDirectory(attachmentDirectory, attachmentFilePath))
					{
						throw new AttachmentException("The attachment file name is not valid.");
					}

					// An existing file with the same name is left in place, and this entry is
					// saved under a numbered name instead.
					if (File.Exists(attachmentFilePath))
					{
						// For "report.pdf" the loop tries "report(1).pdf", then "report(2).pdf",
						// and so on until it finds a free name.
						var baseName = Path.GetFileNameWithoutExtension(attachmentFilePath);
						var extension = Path.GetExtension(attachmentFilePath);
						var suffix = 1;
						do
						{
							attachmentFilePath = Path.Combine(attachmentDirectory, $"{baseName}({suffix++}){extension}");
						} while (File.Exists(attachmentFilePath));
					}

					result = attachmentWriter.WriteAttachmentToFileSystem(
							hqAttachment,
							attachmentFilePath,
							trans
						);
				}

				// A false status aborts the whole command, and the exception leaves the shared
				// transaction uncommitted.
				if (!result.Status)
				{
					throw new AttachmentException("Failed to write the attachment to the VP attachment system.");
				}

				hqAttachment = null;
			}
		}

		/// <summary>
		/// Takes the first row of the configured query within the same transaction; null when no
		/// row exists, which InsertAttachmentsAsync treats as an error.
		/// </summary>
		private AttachmentDocManagementOptions GetAttachmentConfiguration(IDbTransaction trans) =>
			trans.Connection.QueryFirstOrDefault<AttachmentDocManagementOptions>(AttachmentDocManagementOptions.SqlQuery, null, transaction: trans);

		private static bool IsWithinDirectory(string directory, string path)
		{
			// The trailing separator keeps a sibling such as "C:\att2\x" from passing as inside
			// "C:\att"; the comparison ignores case.
			var fullDirectory = Path.GetFullPath(directory)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase);
		}

		private void CreateDirectoryIfNotExists(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
		}

		private string SetUpTargetPath(AttachmentDocManagementOptions attachmentDocManagementOptions, int apco, string entryForm,
			string attachmentModule, string entryDate)
		{
			string baseFormat;
			// A custom format is used as given, and its %C, %M, %F and %D tokens are still
			// replaced below.
			if (attachmentDocManagementOptions.Custom)
			{
				baseFormat = attachmentDocManagementOptions.CustomFormat;
			}
			else
			{
				// Segments are added in the fixed order company, module, form, month, each ending
				// in a backslash.
				baseFormat = attachmentDocManagementOptions.ByCompany ? @"%C\" : "";
				baseFormat += attachmentDocManagementOptions.ByModule ? @"%M\" : "";
				baseFormat += attachmentDocManagementOptions.ByForm ? @"%F\" : "";
				baseFormat += attachmentDocManagementOptions.ByMonth ? @"%D\" : "";
			}

			// With ByCompany, ByModule and ByForm set, ByMonth clear and APCo 5, the result is
			// @"Company5\AP\APUnappInv\"; with no flags set it is empty and files go directly into
			// the permanent directory.
			var formattedTargetPath = baseFormat
				.Replace("%C", $"Company{apco}")
				.Replace("%M", attachmentModule)
				.Replace("%F", entryForm)
				.Replace("%D", entryDate);

			return formattedTargetPath;
		}
	}
}
