/*
 * Holds one form field's metadata as mapped from the factory query, the identity and natural-key
 * flags the factory sets afterwards, and the ValidationProcedure built from ValProc and ValParams.
 */
using System.Data;
using Velrilin.Attachments.Vista.FormToolingV2.Validation;

namespace Velrilin.Attachments.Vista.FormToolingV2
{
    public class FormProperty
    {
        public string Form { get; set; }
        public int Seq { get; set; }
        public string ViewName { get; set; }
        public string ColumnName { get; set; }
        public string ParameterName { get { return "@" + ColumnName; } }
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

        public ValidationProcedure ValidationProcedure { get; private set; }
        public int GridCol { get; set; }

        public bool IsIdentity { get; set; }
        public bool IsNaturalKeyPart { get; set; }

        /// <summary>
        /// A null setValue always yields an empty, unset FormValue, whatever isSet says.
        /// </summary>
        public FormValue GetFormValue(object setValue = null, bool isSet = false)
        {
            return setValue != null ? new FormValue(setValue, isSet) : new FormValue();
        }

        public void SetValidationProc(IDbTransaction transaction)
        {
            // Every call derives a fresh procedure from the server and replaces the previous one.
            ValidationProcedure = new ValidationProcedure(ValProc, ValParams, transaction);
        }

        public string SetColumnEqualToParameter()
        {
            return ColumnName + " = " + ParameterName;
        }
   }

    
}
