/*
 * Saves an attachment's bytes into a new randomly named folder under a network share built from
 * the machine name and company name, then records it in the atchmt and attdtl tables within one
 * transaction. GetAncillaryData turns an invoice or payment model type into the menu names and
 * folder names that the attachment's AncillaryData carries. DownloadAttachment builds both the
 * relative path stored in the database and the absolute path used for the write from the same
 * pieces. It checks the file name stays inside the folder and writes the file before opening the
 * transaction.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Dapper;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseHelpers;
using PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using PriviNia.Partners.Sage100Contractor.Database.TransactionScripts.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace PriviNia.Partners.Sage100Contractor.Database.TransactionScripts
{
	public class AttachmentTransactionScript
	{
		const string AttachmentsTable = "[dbo].[atchmt]";
		const string AttachmentsDetailTable = "[dbo].[attdtl]";
		const string RootAttachmentsFolder = "Attachments";

		protected IDbConnection Connection { get; }
		public DatabaseGateway DatabaseGateway { get; protected set; }
		public DatabaseService DatabaseService { get; protected set; }
		protected string CompanyName { get; }

		/// <summary>
		/// Expression-bodied, so every access builds a new dictionary.
		/// </summary>
		static Dictionary<Type, (string invoiceMenu, string paymentMenu, string objectPath)> AncillaryValues
			=> new Dictionary<Type, (string invoiceMenu, string paymentMenu, string objectPath)>
			{
				//Accounts Payable
				[typeof(DatabaseModels.ApInvoice)] = ("acpinv", "actpay", "Vendors"),
				[typeof(ApPayment)] = ("acppmt", "actpay", "Vendors"),

				//Accounts Receivable
				[typeof(ArInvoice)] = ("acrinv", "actrec", "Jobs"),
				[typeof(ArPayment)] = ("acrpmt", "actrec", "Jobs"),
			};

		public static AncillaryData GetAncillaryData(Type invoiceType)
		{
			// A type without an entry makes the indexer throw KeyNotFoundException.
			var values = AncillaryValues[invoiceType];
			// The third argument is the type name plus "s", so typeof(ArPayment) gives
			// "ArPayments".
			return new AncillaryData(values.invoiceMenu, values.paymentMenu, invoiceType.Name + "s", values.objectPath);
		}

		public AttachmentTransactionScript(IDbConnection connection, string companyName)
		{
			Connection = connection;
			CompanyName = companyName;
		}

		public InsertMasterResponse DownloadAttachment(DbAttachment attachment)
		{
			var result = new InsertMasterResponse();

			//generate file paths
			var folder = GenerateRandomSage100FolderName();
			var categoryPath = attachment.AncillaryData.CategoryPath;
			var objectPath = attachment.AncillaryData.ObjectPath;
			// The root is a UNC path, "\\" + machine name + "\" + company name.
			var root = "\\\\" + Environment.MachineName + "\\" + CompanyName;
			// This path is relative to the company root and is what attdtl.target stores, while
			// directory and completePath below are absolute.
			var attachmentPath = RootAttachmentsFolder + "\\" + categoryPath + "\\" + objectPath + "\\" + folder + "\\" +
			                     attachment.FileName;
			var directory = root + "\\" + RootAttachmentsFolder + "\\" + categoryPath + "\\" + objectPath + "\\" + folder;
			var completePath = directory + "\\" + attachment.FileName;

			// Runs before anything touches disk, so a file name such as "..\x" fails with
			// ArgumentException thrown to the caller, outside the try block below.
			EnsurePathWithinDirectory(directory, completePath);

			// Does nothing if the folder already exists.
			Directory.CreateDirectory(directory);

			//host file system
			File.WriteAllBytes(completePath, attachment.Bytes);

			//transact dbs
			using (var transaction = Connection.BeginTransaction())
			{
				// The new recnum is the highest existing value plus one, read inside the
				// transaction: an empty table gives 0 + 1 = 1, and a maximum of 41 gives 42.
				var attachmentRecnum = Connection
					.Query<int>($"select coalesce(max(recnum), 0) from {AttachmentsTable}", transaction: transaction)
                    .Single() + 1;
				var attachmentGuid = Guid.NewGuid();

				// Failures from here on come back as Success = false instead of being thrown.
				try
				{
					//allow explicit values for identity columns
					Connection.Query("SET IDENTITY_INSERT [dbo].[atchmt] ON", transaction: transaction);

					var sqlString = @"INSERT INTO [dbo].[atchmt] (
					_idnum, 
					recnum, 
					tblnme, 
					tblrec, 
					prntbl, 
					prnrec) 
					VALUES (
					@Id,
					@Recnum,
					@PrimaryTable,
					@ObjectRecnum,
					@SecondaryTable,
					@ParentRecnum)";

					Connection.Execute(
						sqlString, 
						new
						{
							Id = attachmentGuid,
							Recnum = attachmentRecnum,
							PrimaryTable = attachment.AncillaryData.PrimaryTable,
							ObjectRecnum = attachment.ObjectRecnum,
							SecondaryTable = attachment.AncillaryData.SecondaryTable,
							ParentRecnum = attachment.ParentRecnum
						}, 
						transaction: transaction);

					var attachmentDetailGuid = Guid.NewGuid();
                    // The detail row links to the header through _idref and reuses its recnum. SQL
                    // Server fills attusr and attdte from the login and the UTC clock.
                    var detailSqlString = @"INSERT INTO [dbo].[attdtl] (
					_idnum,
					_idref,
					recnum,
					target,
					dscrpt,
					attusr,
					attdte) 
					VALUES (
					@Id,
					@IdRef,
					@Recnum,
					@Target,
					@Description,
					original_login(),
					getutcdate())";

					Connection.Execute(
						detailSqlString,
						new
						{
							Id = attachmentDetailGuid,
							IdRef = attachmentGuid,
							Recnum = attachmentRecnum,
							Target = attachmentPath,
							Description = attachment.FileName
						},
						transaction: transaction);

					// SQL Server lets only one table per session have IDENTITY_INSERT on, so it is
					// switched off again before the commit.
					Connection.Query("SET IDENTITY_INSERT [dbo].[atchmt] OFF", transaction: transaction);
					transaction.Commit();

					result.Success = true;
					// NewId is the atchmt recnum, not either GUID.
					result.NewId = attachmentRecnum;
					
					return result;
				}
				catch (Exception e)
				{
					result.Success = false;
					result.Exception = new XElement("Exception", e.ToString());
					return result;
				}
			}
		}

		private static void EnsurePathWithinDirectory(string directory, string path)
		{
			// The added trailing separator stops a folder "C:\a\abc" from matching a path
			// "C:\a\abcd\f". The length test rejects a file name that resolves to the folder
			// itself.
			var fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			var fullPath = Path.GetFullPath(path);

			if (!fullPath.StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase) || fullPath.Length == fullDirectory.Length)
			{
				throw new ArgumentException("The attachment file name must refer to a file inside the attachment folder.");
			}
		}

		//8 random chars from a 34-character alphabet
		public string GenerateRandomSage100FolderName()
		{
			// The alphabet has no 'o' and no '0', so 34^8 (about 1.8 trillion) names are possible.
			const string alphabet = "abcdefghijklmnpqrstuvwxyz123456789";
			const int length = 8;

			var builder = new StringBuilder();
			var random = new Random();

			for (int i = 0; i < length; i++)
			{
				builder.Append(alphabet[random.Next(alphabet.Length)]);
			}

			return builder.ToString();
		}
	}
}
