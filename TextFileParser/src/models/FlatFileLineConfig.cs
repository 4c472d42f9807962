using System;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace TextFileParser.models
{	
	/// <summary>
	/// Model for representing the configuration of a file consisting of lines of multiple types.
	/// </summary>
	public class FlatFileLineConfig
	{
		/// <summary>
		/// Id of the record type to read in.
		/// </summary>
		/// <value>The record type.</value>
		[DescriptionAttribute("Id of the Record Type to read in. Assumed to be the first 2 characters on a given line."),TitleAttribute("Record Type Id")]
		public int RecordType{get;set;}
		
		/// <summary>
		/// Gets or sets the starting position.
		/// </summary>
		/// <value>The starting position.</value>
		[DescriptionAttribute("Starting Position (1-based index) of this value on a line"),TitleAttribute("Starting Position")]
		public int StartingPosition{get;set;}
		
		/// <summary>
		/// Gets or sets the length.
		/// </summary>
		/// <value>The length.</value>
		[DescriptionAttribute("Length of the the field to read")]
		public int Length{get;set;}
		
		/// <summary>
		/// Gets or sets the name of the target field.
		/// </summary>
		/// <value>The name of the target field.</value>
		[DescriptionAttribute("Name of the field into which data from this record should be inserted"),TitleAttribute("Target Field Name")]
		public string TargetFieldName{get;set;}
		
		/// <summary>
		/// Gets or sets the default value.
		/// </summary>
		/// <value>The default value.</value>
		[DescriptionAttribute("Enter the default value to be used if no value is found in the file"),TitleAttribute("Default Value")]
		public object DefaultValue{get;set;}
	}
}
