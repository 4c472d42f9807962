/*
 * Maps Viewpoint phases to conformed cost codes. Phases with a null PhaseCode are skipped. The
 * cost code number is the trimmed phase code, with a suffix added when the phase's Company differs
 * from the configured phase group. The description is copied and compared for changes.
 */
using System;
using PriviNia.Core;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;


namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
    public class PhaseToCostCode : ViewpointTableRelationshipDefinitionBase<Phase, CostCode>
    {
        private readonly CompanyGroupConfiguration _companyConfiguration;
        private readonly string _numberSeparator;


        public PhaseToCostCode(CompanyGroupConfiguration companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, AccountDbContext conformedContext = null)
            : base(serviceId, organizationId, isSystemOfRecord, conformedContext)
        {
            _companyConfiguration = companyConfiguration;
            // An empty or null separator falls back to "-".
            _numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;
        }

        public override void DefineObjectRelationship()
        {
            // For example, with PhaseGroup 1 and separator "-", PhaseCode "100 " with Company 5
            // becomes "100-G5", while Company 1 keeps "100". The suffix uses "G" where the job
            // mappings use "C".
            DestinationField(t => t.Number, false).Case().
                    When(SourceTable, c => c.Company == _companyConfiguration.PhaseGroup).Then(SourceTable, c => c.PhaseCode.Trim()).
                    Else(SourceTable, c => c.PhaseCode.Trim() + _numberSeparator + "G" + c.Company).IsPartOfBusinessKey(caseSensitivitySetting: CaseSensitivitySetting.Normal);
            SourceField(s => s.Description).IsEqualTo(t => t.description).IsUsedInChangeCompare();
            SourceWhere(s => s.PhaseCode != null);
        }
    }
}
