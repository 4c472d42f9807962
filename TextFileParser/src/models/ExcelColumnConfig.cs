namespace TextFileParser.models
{
	/// <summary>
	/// Model representing a configuration setting per column.
	/// </summary>
	public class ExcelColumnConfig
	{
		/// <summary>
		/// The source column number.
		/// </summary>
		/// <returns>The column number.</returns>
		public virtual int SourceColumnNumber{get;set;}
		
		/// <summary>
		/// Gets or sets the name of the target field.
		/// </summary>
		/// <value>The name of the target field.</value>
		public virtual string TargetField{get;set;}
		
		/// <summary>
		/// Gets or sets the default value.
		/// </summary>
		/// <value>The default value.</value>
		public string DefaultValue{get;set;}
	}
}
