/*
 * Describes one field of a form: the form and sequence it belongs to, the view column it maps to,
 * how input is typed and formatted, whether it is required, and which validation procedure, level
 * and parameters apply. ValLevel ranks how a failed validation is treated.
 */
namespace Velrilin.Attachments.Vista.FormTooling
{
    using Velrilin.Attachments.Vista.FormTooling.VistaDataTypeFormatting;

    public interface IFormProperty
    {
        string Form {
            get;
            set;
        }
        int Seq {
            get;
            set;
        }
        string ViewName {
            get;
            set;
        }
        string ColumnName {
            get;
            set;
        }
        string ParameterName {
            get;
        }
        string Description {
            get;
            set;
        }
        /// <summary>
        /// This is a nullable int, not the InputType enum from the imported namespace, so comparing
        /// it with that enum needs a cast.
        /// </summary>
        int? InputType {
            get;
            set;
        }
        int? InputLength {
            get;
            set;
        }
        string InputMask {
            get;
            set;
        }
        int? Precision {
            get;
            set;
        }
        string VistaCustomDataType {
            get;
            set;
        }
        string SqlDataType {
            get;
            set;
        }
        /// <summary>
        /// Req is a string, not a bool.
        /// </summary>
        string Req {
            get;
            set;
        }
        string ValProc {
            get;
            set;
        }
        ValLevel ValLevel {
            get;
            set;
        }
        string ValParams {
            get;
            set;
        }
        FormValidationProcedure ValidationProcedure {
            get;
        }
        bool IsIdentity {
            get;
            set;
        }
    }

    /// <summary>
    /// Uses the same names and values 0 to 3 as FormToolingV2.ValLevel but is a separate type, so
    /// converting between the two needs a cast through int.
    /// </summary>
    public enum ValLevel
    {
        NoWarningAllowSave = 0,
        WarningAllowSave = 1,
        ShowErrorNoSave = 2,
        ShowErrorNoDisallowInput = 3
    }
}
