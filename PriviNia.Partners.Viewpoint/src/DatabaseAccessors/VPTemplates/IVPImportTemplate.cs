/*
 * Extends the template contract for imports. It adds the defaults and upload procedure names,
 * optional value modifiers, and methods that turn records into insert strings for a temp table and
 * import id, build a search string, and read a record number.
 */
using System;
using System.Collections.Generic;
using PriviNia.Partners.Viewpoint.Models;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates
{
    public interface IVPImportTemplate : IVPTemplate
    {
        string importDefaultsProc { get; }
        string importUploadProc { get; }
        bool modifyValuesOnImport { get; }
        List<VPImportModifier> importModifiers { get; set; }
        List<string> GenerateInsertStringsAndModifiers(List<object> dataToInsert, string tempTableName, string importId);
        string GetRecordSearchString(object obj, DateTime batchMonth);
        int GetConformedRecordNumber(object obj);
    }
}
