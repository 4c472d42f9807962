/*
 * Adds import settings to IVPTemplate: defaults and upload procedure names, plus optional value
 * modifiers. A record can be found again by its conformed number or by a search string scoped to
 * the batch month. The generic form builds insert strings for a VPBatchelor of T into a named temp
 * table under an import id.
 */
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;
using System.Collections.Generic;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates
{
    public interface IVPImportTemplate : IVPTemplate
    {
        int GetConformedRecordNumber(object obj);
        string GetRecordSearchString(object obj, System.DateTime batchMonth);
        string importDefaultsProc { get; }
        string importUploadProc { get; }
        bool modifyValuesOnImport { get; }
        List<VPImportModifier> importModifiers { get; set; }
    }

    public interface IVPImportTemplate<T> : IVPImportTemplate, IVPTemplate
    {
        List<string> GenerateInsertStringsAndModifiers(VPBatchelor<T> dataToInsert, string tempTableName, string importId);
    }
}
