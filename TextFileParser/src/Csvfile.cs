/*
 * Reads a delimited text file with CsvHelper and turns each record into an instance of a runtime
 * type, returned as a list of objects. A list of Fields entries drives the mapping: each entry
 * picks a column by position, a target type and an optional default. A field with rules writes its
 * converted value to the property named by the first rule that passes. A field without rules
 * writes to its own FieldName property. Before any rows are read, removeNullRules strips blank
 * rules. The private getValue overloads fill in defaults, reformat Project and CostCenter values
 * and convert to the target type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.TypeConversion;
using Newtonsoft.Json;

namespace TextFileParser
{
    public class CsvFile
    {
        /// <summary>
        /// Deserializes the JSON field configuration and forwards it, so reading always starts at
        /// the first record.
        /// </summary>
        public object ReadDelimitedFile(Type t, string docPath, string cnfg, int fileid=0)
        {
            List<Fields> flds = JsonConvert.DeserializeObject<List<Fields>>(cnfg);
            return ReadDelimitedFile(t, docPath, flds, fileid);
        }

        public object ReadDelimitedFile(Type t, string docPath, List<Fields> flds, int fileid = 0, int startingRow = 0)
        {
            // startingRow is one-based, so 0 and 1 both skip nothing and 3 skips the first two
            // records.
            var skipRows = Math.Max(0, startingRow - 1);
            // Mutates the caller's Fields objects in place, so their blank rules are gone
            // afterwards.
            flds = removeNullRules(flds);

            //create list
            List<object> lst = new List<object>();
            // can pull in row data using Fields class
            CsvReader csv = new CsvReader(new StreamReader(docPath));
            // With no header record the first line is parsed as data and is counted in row.
            csv.Configuration.HasHeaderRecord = false;
            int row = 0;

            // One engine compiles every rule for every row of this file.
            var ruleEngine = new PriviNia.Core.RuleEngine.RuleEngine();
            // Remembers the field being processed so the outer catch can name it.
            Fields fieldError = null;

            try
            {
                while (csv.Read())
                {
                    if (row >= skipRows)
                    {
                        // The target type needs a public parameterless constructor.
                        object obj = Activator.CreateInstance(t);
                        foreach (Fields fld in flds)
                        {
                            fieldError = fld;
                            Type typ = fld.DataType.GetTypeFromSimpleName();
                            object val;

                            try
                            {
                                // The bool result is ignored, so val is whatever the out parameter
                                // holds after the attempt.
                                csv.TryGetField<object>(fld.Position, csv.Configuration.TypeConverterCache.GetConverter(typ), out val);

                                //note that this check is only looking at whether or not there's something in the text file.
                                //It doesn't concern itself with whether or not that has meaning.
                                if (useDefault(val) && !useDefault(fld.DefaultValue))
                                {
                                    // The default is converted from its runtime type; if no
                                    // converter accepts it, val stays empty and the rule branch is
                                    // skipped.
                                    var cvtr = TypeDescriptor.GetConverter(typ);
                                    if (cvtr.CanConvertFrom(fld.DefaultValue.GetType()))
                                    {
                                        val = cvtr.ConvertFrom(fld.DefaultValue);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Here row is the zero-based record index, including skipped
                                // records.
                                throw new Exception(string.Format("Error parsing row {0}, column {1} into type '{2}'", row,
                                    fld.Position, fld.DataType), ex);
                            }

                            //if current field has a rule to examine, evaluate it
                            if (fld.Rule != null && !useDefault(val)) //here to make sure there's something we want to evaluate
                            {
                                if (fld.Rule.Count > 0)
                                {
                                    foreach (var r in fld.Rule)
                                    {
                                        // This placeholder is the rule compiled when a "Than"
                                        // operator's value does not parse as an int.
                                        PriviNia.Core.RuleEngine.Rule rle = new PriviNia.Core.RuleEngine.Rule("fake");
                                        if (r.Operator.Contains("Than"))
                                        {
                                            int x;
                                            // For example a value of "5" yields 5, while "abc"
                                            // leaves the placeholder in place.
                                            if (int.TryParse(r.Value.ToString(), out x))
                                            {
                                                rle = new PriviNia.Core.RuleEngine.Rule("Value", (PriviNia.Core.RuleEngine.Operator)Enum.Parse(typeof(PriviNia.Core.RuleEngine.Operator), r.Operator), x);
                                            }
                                        }
                                        else
                                        {
                                            // Enum.Parse throws if the operator text is not a
                                            // member of Operator, and the outer catch then wraps
                                            // that error.
                                            rle = new PriviNia.Core.RuleEngine.Rule("Value", (PriviNia.Core.RuleEngine.Operator)Enum.Parse(typeof(PriviNia.Core.RuleEngine.Operator), r.Operator), r.Value);
                                        }
                                        
                                        Func<Fields, bool> isValid = ruleEngine.CompileRule<Fields>(rle);

                                        // The compiled rule reads fld.Value, so the Length role
                                        // compares text length, e.g. "10-ABC" gives 6.
                                        if (r.Role == "Length")
                                        {
                                            fld.Value = val.ToString().Length;
                                        }
                                        else
                                        {
                                            // This unboxing cast needs val to be a boxed int.
                                            fld.Value = (int)val;
                                        }
                                        // The first passing rule writes to r.Fieldname, which may
                                        // differ from fld.FieldName, and stops the loop. If no
                                        // rule passes, nothing is written for this field.
                                        if (isValid(fld))
                                        {
                                            //trigger the update
                                            obj.GetType().GetProperty(r.Fieldname).SetValue(obj, getValue(typ, fld, val, r.Fieldname));

                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty rule list re-reads the raw column text, bypassing
                                    // the typed converter used above.
                                    if (t.GetProperty(fld.FieldName) != null)
                                    {
                                        obj.GetType().GetProperty(fld.FieldName).SetValue(obj, getValue(typ, csv, fld));
                                    }
                                }
                            }
                            else if (t.GetProperty(fld.FieldName) != null)
                            {
                                // Reached when the field has no rules or its value is empty, so
                                // getValue supplies the default.
                                obj.GetType().GetProperty(fld.FieldName).SetValue(obj, getValue(typ, fld, val));
                            }

                        }

                        lst.Add(obj);
                    }
                    // Counts every record read, skipped ones included.
                    row++;
                }
            }
            catch (Exception ex)
            {
                // fieldError is null if the failure came before any field was processed.
                throw new Exception(string.Format("Problem with field: '{0}' in file '{1}'. current Row: {2}", fieldError?.FieldName, Path.GetFileName(docPath), row), ex);
            }
            finally
            {
                // Disposes the reader whether parsing succeeded or threw.
                csv.Dispose();
            }

            return lst;
        }

        private object getValue(Type typ, CsvReader csv, Fields fld)
        {
            // Returns the column as raw text, not converted.
            object csvval = csv.GetField(fld.Position);

            return getValue(typ, fld, csvval);
        }

        private object getValue(Type typ, Fields fld, object val, string tgtFieldName=null)
        {
            object retv = val;
            // An empty value takes the field's default when there is one; otherwise null is
            // returned before any conversion.
            if (useDefault(retv))
            {
                if (fld.DefaultValue != null)
                {
                    retv = fld.DefaultValue;
                }
                else
                {
                    return null; //better than nothing. TypeConverters on things that converters can't handle tend to throw errors
                }
            }

            //make sure Project and CostCenter values use the expected characters
            switch (tgtFieldName)
            {
                // tgtFieldName is non-null only on the rule path, so the reformatting below never
                // applies to fields without rules.
                case "Account":
                //fallthrough
                case "Department":
                    break;
                case "Project":
                //fallthrough
                case "CostCenter":
                    // Project and CostCenter values are expected as "prefix-suffix"; with no '-'
                    // the [1] index throws. A three-character suffix gets a space after its second
                    // character, e.g. "10-ABC" becomes "10-AB C", and any other suffix length is
                    // kept as is, e.g. "10-ABCD" stays "10-ABCD".
                    var temp = retv.ToString();
                    var uno = temp.Split('-')[0];
                    var dos = temp.Split('-')[1];
                    var tres = dos;
                    if (dos.Length == 3)
                    {
                        tres = dos.Insert(2, " ");
                    }
                    retv = uno + "-" + tres;
                    break;
            }
            object derv = null;
            try
            {
                // For example "42" with Int32 gives 42. Any conversion failure is swallowed and
                // null is returned instead.
                derv = Convert.ChangeType(retv, typ);
            }
            catch { }
            return derv;
        }

        private bool useDefault(object val)
        {
            // Whitespace such as " " counts as present, not empty.
            if (val == null || val.ToString()=="")
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// this method exists to clean the passed in fields' rules of empty rules 
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        public List<Fields> removeNullRules(List<Fields> fields)
        {
            foreach(var field in fields)
            {
                if(field.Rule != null && field.Rule.Any())
                {
                    // Only rules whose four members are all null are removed, and the same list
                    // instance is returned.
                    field.Rule.RemoveAll(r => r.Fieldname == null && r.Operator == null && r.Role == null && r.Value == null);
                }

            }
            return fields;

        }

    }
}
