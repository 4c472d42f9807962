/*
 * Builds attachment folder paths from document-management options, and checks whether the
 * connected database's version is high enough to attach to AP lines. The version check reads the
 * version from vDDVS and compares it with 6.19.0. The path builder either takes a custom format or
 * joins one placeholder per enabled option, then swaps every placeholder for its value.
 */
using Dapper;
using PriviNia.Partners.Selrotix.Models;
using System;
using System.Data;

namespace PriviNia.Partners.Selrotix.Extensions
{
	public class AttachmentDatabaseNameException : AttachmentException
	{
		public AttachmentDatabaseNameException(string message) : base(message)
		{
		}
	}

	public static class AttachmentManagementOptionExtensions
	{
		public static bool CanAttachToApLine(this AttachmentDocManagementOptions docManagementOptions,
			IDbTransaction transaction) => docManagementOptions.CanAttachToApLine(transaction.Connection, transaction);

		/// <summary>
		/// Opens a closed connection but never closes it, so the caller owns it afterwards. An
		/// unparseable version string makes the Version constructor throw. A two-part version such
		/// as "6.19" has Build -1, which compares below 6.19.0, so the method returns false.
		/// </summary>
		public static bool CanAttachToApLine(this AttachmentDocManagementOptions docManagementOptions,
			IDbConnection connection, IDbTransaction tran = null)
		{
			if (connection.State != ConnectionState.Open)
			{
				connection.Open();
			}

			var minVer = new Version(6, 19, 0);

			var versionStr = connection.QuerySingle<string>("SELECT [Version] FROM vDDVS", transaction: tran);

			var currVer = new Version(versionStr);

			if (currVer.CompareTo(minVer) == -1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// With ByCompany and ByForm set, company 5 and form "APEntry", the segments become
		/// "%C\%F\", which resolves to "Company5\APEntry\". A custom format goes through the same
		/// replacements. With no option set, the result is empty.
		/// </summary>
		public static string SetUpTargetPath(this AttachmentDocManagementOptions attachmentDocManagementOptions, int company, string moduleName, string entryForm, string entryDate)
		{
			string targetPath;

			if (attachmentDocManagementOptions.Custom)
			{
				targetPath = attachmentDocManagementOptions.CustomFormat;
			}
			else
			{
				targetPath = attachmentDocManagementOptions.ByCompany ? $"%C\\" : "";
				targetPath += attachmentDocManagementOptions.ByModule ? "%M\\" : "";
				targetPath += attachmentDocManagementOptions.ByForm ? "%F\\" : "";
				targetPath += attachmentDocManagementOptions.ByMonth ? "%D\\" : "";
			}

			return targetPath.Replace("%C", $"Company{company}").Replace("%M", moduleName).Replace("%F", entryForm).Replace("%D", entryDate);

		}
	}
}
