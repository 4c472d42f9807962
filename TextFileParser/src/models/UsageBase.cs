using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace TextFileParser.models
{
	/// <summary>
	/// Defines those properties common to all models.
	/// </summary>
	public abstract class UsageBase
	{
		/// <summary>
		/// Unique system genereated ID for each row.
		/// </summary>
		/// <value>The identifier.</value>
		public virtual int Id{get;set;}
		
		/// <summary>
		/// The creation time in UTC coordinates.
		/// </summary>
		/// <returns>The created UTC.</returns>
		public virtual DateTime CreatedUtc {get;set;}

		/// <summary>
		/// The organization to which this row belongs.
		/// </summary>
		/// <returns>The organization identifier.</returns>
		public virtual int OrganizationId{get;set;}
		
		/// <summary>
		/// The upload batch identifier.
		/// </summary>
		/// <returns>The upload file identifier.</returns>
		public virtual int UploadFileId{get;set;}
	}
}
