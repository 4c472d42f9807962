/*
 * Maps job phases to conformed cost codes, keyed on a phase number plus the cost center of the
 * phase's job. Phases of the configured phase group keep the trimmed code; others get the
 * separator, "G" and the company. For example, "100" in company 4 with "-" gives "100-G4". Phases
 * without a job or a phase code are excluded.
 */
using System;
using System.Data.Entity;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.SqlGenerators
{
	public class JobPhaseToCostCode : ViewpointTableRelationshipDefinitionBase<JobPhase, CostCode>
	{
		private readonly CompanyGroupConfiguration _companyConfiguration;
		private readonly string _numberSeparator;

		public JobPhaseToCostCode(CompanyGroupConfiguration companyConfiguration, string numberSeparator, int serviceId, int organizationId, bool isSystemOfRecord, PriviNia.Core.AccountDbContext conformedContext = null)
			: base(serviceId, organizationId, isSystemOfRecord, conformedContext)
		{
			_companyConfiguration = companyConfiguration;
			// A null or empty separator defaults to "-".
			_numberSeparator = string.IsNullOrEmpty(numberSeparator) ? "-" : numberSeparator;
		}

		public override void DefineObjectRelationship()
		{
			DestinationField(t => t.Number)
				.Case()
					.When(SourceTable, c => c.Company == _companyConfiguration.PhaseGroup)
						.Then(SourceTable, c => c.PhaseCode.Trim())
				.Else(SourceTable, c => c.PhaseCode.Trim() + _numberSeparator + "G" + c.Company)
				.IsPartOfBusinessKey(EqualitySetting.Normal, CaseSensitivitySetting.Normal);

			SourceField(s => s.Description).IsEqualTo(t => t.description).IsUsedInChangeCompare();

			SourceWhere(s => s.Job != null);
			SourceWhere(s => s.PhaseCode != null);

			var jobTable = LeftJoin<Job>().On(SourceTable, (sj, s) => sj.Id == s.Job_Id);
			// Because the cost center is part of the key, the same phase number under two jobs
			// produces two separate cost codes.
			var costCenterTable = ConformedType<CostCenter>().For(jobTable);
			SourceField(costCenterTable, tc => tc.Id)
				.IsEqualTo(t => t.CostCenter_Id)
				.IsPartOfBusinessKey();
		}
	}
}
