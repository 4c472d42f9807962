/*
 * Entity for one mapped column of a catalogued object, holding its property and column names,
 * display name, CLR type and key flags. It belongs to its SystemObjectInfo through the Properties
 * collection. It may also point to another SystemObjectInfo as its navigation target.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using EntityFramework.Metadata.Extensions;
using PriviNia.Core.Extensions;

namespace PriviNia.Core.ApiSystemModels
{
	public class SystemObjectInfoProperty
	{
		public int Id { get; set; }
		/// <summary>
		/// InverseProperty pairs this reference with SystemObjectInfo.Properties. The second
		/// SystemObjectInfo reference below would otherwise make that pairing ambiguous.
		/// </summary>
		[ForeignKey("SystemObjectInfo_Id")]
		[InverseProperty("Properties")]
		public SystemObjectInfo SystemObjectInfo { get; set; }
		/// <summary>
		/// Together with ColumnName this forms a unique index, so each column name appears once per
		/// object.
		/// </summary>
		[Index("IX_SystemObjectInfoProperty_ColumnName", 1, IsUnique = true)]
		public int SystemObjectInfo_Id { get; set; }
		[MaxLength(128)]
		[Required(AllowEmptyStrings = false)]
		public string Name { get; set; }
		[Required(AllowEmptyStrings = false)]
		public string DisplayName { get; set; }
		public string Description { get; set; }
		[Required(AllowEmptyStrings = false)]
		[MaxLength(128)]
		[Index("IX_SystemObjectInfoProperty_ColumnName", 2, IsUnique = true)]
		public string ColumnName { get; set; }
		[Required(AllowEmptyStrings = false)]
		public string ClrColumnType { get; set; }
		public bool IsPrimaryKey { get; set; }
		public bool IsForeignKey { get; set; }
		public bool IsNavigationProperty { get; set; }
		public string NavigationPropertyName { get; set; }
		public string NavigationPropertyClrType { get; set; }
		[ForeignKey("NavigationPropertySystemObjectInfo_Id")]
		public SystemObjectInfo NavigationPropertySystemObjectInfo { get; set; }
		public int? NavigationPropertySystemObjectInfo_Id { get; set; }
	}
}
