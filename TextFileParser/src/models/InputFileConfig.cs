using System;
using System.Collections.Generic;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace TextFileParser.models
{
	/// <summary>
	/// Input file config item.
	/// </summary>
	[TitleAttribute("Field Map")]
	public class InputFileConfigItem
	{
		/// <summary>
		/// Order of this value delimited by tabs in a single line.
		/// </summary>
		/// <returns>The value position.</returns>
		[MinimumAttribute(0),DescriptionAttribute("Column position in the source file")]
		public int Position{get; set;}
		
		/// <summary>
		/// The field in the target table into the value should be inserted.
		/// </summary>
		/// <value>The name of the field.</value>
		[DescriptionAttribute("Target table column name")]
		public virtual string FieldName{get;set;}
		
		/// <summary>
		/// Data type of the value in the text file. Some data types like decimal
		/// may require culture be specified.
		/// </summary>
		/// <returns>The type.</returns>
		[DescriptionAttribute("Data type of the incoming field value, must match target column data type"),ItemsAttribute(new string[]{"String", "Decimal", "Decimal?", "Int32", "Int32?", "Int64", "Int64?", "Datetime", "DateTime?", "Float", "Float?", "Bool"})]
		public string DataType{get;set;}
		
		/// <summary>
		/// Default value to use when the incoming value is blank or otherwise unavailable.
		/// </summary>
		/// <value>The default value.</value>
		[DescriptionAttribute("Value to use if the incoming file has nothing or empty string.")]
		public string DefaultValue{get;set;}
		
		/// <summary>
		/// Rule to determine which target the incoming data must go to based on value and length.
		/// </summary>
		/// <value>The rule.</value>
		[DescriptionAttribute("Determine target based on value and length of string"),TitleAttribute("Rules")]
		public Rules[] Rule{get;set;}
	}
	
	
	/// <summary>
	/// Input file config.
	/// </summary>
	[TitleAttribute("InputFileConfig")]
	public class InputFileConfig : List<InputFileConfigItem>
	{
		
	}
}
