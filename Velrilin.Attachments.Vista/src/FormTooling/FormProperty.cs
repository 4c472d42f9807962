/*
 * Describes one form field: its column, view, sequence, input formatting metadata, SQL type,
 * required flag and validation settings. It also provides the SQL parameter name, the "column =
 * @column" fragment, and an empty or filled FormValue for the field.
 */
using System.Data;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public class FormProperty : IFormProperty
    {
        public string Form { get; set; }
        public int Seq { get; set; }
        public string ViewName { get; set; }
        public string ColumnName { get; set; }
        public string ParameterName
        {
            get
            {
                return $"@{ColumnName}";
            }
        }

        public string Description { get; set; }

        public int? InputType { get; set; }
        public int? InputLength { get; set; }
        public string InputMask { get; set; }
        public int? Precision { get; set; }
        public string VistaCustomDataType { get; set; }

        public string SqlDataType { get; set; }

        public string Req { get; set; }

        public string ValProc { get; set; }
        public ValLevel ValLevel { get; set; }
        public string ValParams { get; set; }
        /// <summary>
        /// Set only through SetValidationProc, which LoadForm calls for properties that name a
        /// ValProc.
        /// </summary>
        public FormValidationProcedure ValidationProcedure { get; private set; }

        public bool IsIdentity { get; set; }
        public bool IsNaturalKeyPart { get; set; }

        public FormValue GetFormValue(object setValue = null, bool isSet = false)
        {
            // A null setValue always yields an unset FormValue, whatever isSet says.
            if (setValue != null)
            {
                return new FormValue(setValue, isSet);
            }
            return new FormValue();
        }

        public void SetValidationProc(IDbTransaction transaction)
        {
            this.ValidationProcedure = new FormValidationProcedure(this.ValProc, this.ValParams, transaction);
        }

        public string SetColumnEqualToParameter()
        {
            // For example, "JobName = @JobName".
            return $@"{ColumnName} = {ParameterName}";
        }
    }
}
