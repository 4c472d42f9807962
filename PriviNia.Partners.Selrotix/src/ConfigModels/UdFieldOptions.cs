/*
 * Lists extra UD columns to add to the VP query on top of the shared upload options, each entry
 * naming a table, a column and the model field it fills.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public class UdFieldOptions : VpUploadOptions
    {
        [Title("UD Columns in Viewpoint DB to be added the Query")]
        [Description("TableName: The Table Name in the Viewpoint SQL DB. SqlColumnName: The Column Name in the ViewPoint SQL DB. ModelFieldName: The Field Name on the Model.")]
        public List<AdditionalQueryColumn> UdColumns { get; set; }
    }
}
