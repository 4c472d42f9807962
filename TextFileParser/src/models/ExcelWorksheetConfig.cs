using System;
using System.Collections.Generic;

namespace TextFileParser.models
{	
	/// <summary>
	/// Model for representing the configuration of each excel worksheet.
	/// </summary>
	public class ExcelWorksheetConfig
	{
		/// <summary>
		/// The name of the worksheet.
		/// </summary>
		/// <returns>The sheet name.</returns>
		public virtual string WorksheetName{get;set;}
		
		/// <summary>
		/// Type of the target object.
		/// </summary>
		/// <returns>The element type.</returns>
		public virtual string TargetObjectType{get;set;}
		
		/// <summary>
		/// Gets or sets the starting row.
		/// </summary>
		/// <value>The starting row.</value>
		public int StartingRow{get;set;}
		
		/// <summary>
		/// Gets or sets the column configations.
		/// </summary>
		/// <value>The column configs.</value>
		public List<ExcelColumnConfig> ColumnConfigs{get;set;}
	}
}
