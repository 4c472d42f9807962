using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.Reflection;

namespace TextFileParser
{
	/// <summary>
	/// A class capable of reading TAB-delimited, text files that deifne a row in a table.
	/// Each row contains column values separated by TABs. Values are mapped to
	/// attributes on the target object as per the config.
	/// 
	/// The target object type (t), a path to the input file (docPath) and a JSON
	/// configuration consisting of "Position", "FieldName", "DataType" and "DefaultValue"
	/// are the key input paremeters to this method.
	/// </summary>
	public class TabFile
	{
		/// <summary>
		/// Reads the delimited file.
		/// </summary>
		/// <returns>The delimited file.</returns>
		/// <param name="t">Object type to populate.</param>
		/// <param name="docPath">Path to the file to be read.</param>
		/// <param name="fields">Rule list consisting of column value, attribute name, data type and default value.</param>
		/// <param name="startingRow">Starting row of interest.</param>
		public object ReadDelimitedFile(Type t, string docPath, List<Fields> fields, int startingRow=1)
		{
			List<object> objs = new List<object>();

			using(StreamReader sr = new StreamReader(docPath))
			{
				int rowNum = 0;
				string rw;
				
				while((rw = sr.ReadLine()) != null)
				{
					// rowNum counts from 0, so the default startingRow of 1 skips only the header
					// line; with startingRow 3, lines 0 to 2 are skipped.
					if(rowNum>=startingRow)
					{
						
						// Empty columns between adjacent tabs are kept, so split indexes stay
						// aligned with Position.
						var vals = rw.Split(new char[] {'\t'});
						var o = Activator.CreateInstance(t);
						
						/* The following construct iterates each column and matches it to a configured field. */
						
						int cnt = 0;
						foreach(string v in vals)
						{
							// Position is the zero-based column index; if several rules share one,
							// only the first applies.
							var attr = fields.FirstOrDefault(f=>f.Position==cnt);
							
							if(attr!=null)
							{
								// A rule with a null or blank FieldName makes Exists throw, ending
								// the whole read.
								if(Exists(attr.FieldName, o))
								{
									if(t.GetProperty(attr.FieldName)!=null)
									{
										// Only "String" and "Decimal" are applied; any other
										// DataType, or a decimal that fails to parse in the
										// current culture, leaves the property unchanged.
										if(attr.DataType=="String")
											o.GetType().GetProperty(attr.FieldName).SetValue(o, v);
										else if(attr.DataType=="Decimal")
										{
											decimal res;
											
											if(decimal.TryParse(v, out res))
												o.GetType().GetProperty(attr.FieldName).SetValue(o, res);
										}
									}
								}
							}
							
							cnt++;
						}
						
						// Every row from startingRow on yields one object, even when no column
						// matched a rule.
						objs.Add(o);
					}
					
					rowNum++;
				}
				
				sr.Close();
			}

			return objs;
		}
		
		/// <summary>
		/// Reads the delimited file.
		/// </summary>
		/// <returns>The delimited file.</returns>
		/// <param name="t">Object type to populate.</param>
		/// <param name="docPath">Path to the file to be read.</param>
		/// <param name="cnfg">A configuration consisting of "Position", "Attribute", "Type" and "DefaultValue".</param>
		public object ReadDelimitedFile(Type t, string docPath, string cnfg)
		{
			var fields = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Fields>>(cnfg);
			
			return ReadDelimitedFile(t, docPath, fields);
		}
		
		public bool Exists(string propertyName, object srcObject)
		{
			if(srcObject == null)
			{
				throw new ArgumentNullException("srcObject");
			}

			if (string.IsNullOrWhiteSpace(propertyName) || propertyName.Length == 0)
			{
				throw new ArgumentException("Property name cannot be empty or null.");
			}

			try
			{
				return (srcObject.GetType().GetProperty(propertyName) != null);
			}
			catch
			{
				return false;
			}
		}
	}
}
