/*
 * Checks an EmployeeDto before it is used, with FluentValidation rules that are all registered in
 * the constructor. A few fields must be non-empty; most are optional and are checked only when
 * they hold a value. Each lookup goes through the injected ISageDataValidator, whose methods are
 * captured in the rule lambdas and called during validation, not while the rules are being built.
 */
using ChangeAndDeletionTooling;
using FluentValidation;
using FluentValidation.Results;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.Validations;
using Velrilin.SystemInterface.Sage300;
using System;
using System.Linq;
using AutoMapper;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator
{
	/// <summary>
	/// Rules are fixed when the object is built, so one instance can validate many employees; each
	/// lookup call happens again on every validation.
	/// </summary>
	public class EmployeeValidator : SageValidator<EmployeeDto>
	{
		/// <summary>
		/// The same sageDataValidator goes to the base class and into the closures below, so both
		/// use one lookup source.
		/// </summary>
		public EmployeeValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
		{ 
			// Employee, name and Social Security number are only checked for presence; their
			// format is not checked here.
			RuleFor(e => e.Employee).NotEmpty();
			RuleFor(e => e.Employee_Name).NotEmpty();
			RuleFor(e => e.Social_Security_Number).NotEmpty();
			// Pay_Group and Work_State are required, and they must also be found by the lookup.
			RuleFor(e => e.Pay_Group).NotEmpty().Must(sageDataValidator.PayGroupExists).WithMessage("The specified Pay_Group does not exist");
			RuleFor(e => e.Work_State).NotEmpty().Must(sageDataValidator.TaxStateExists).WithMessage("The specified Work_State does not exist");
			// Work_Local is optional: blank or whitespace skips the lookup, so "" passes but "XX"
			// must exist.
			When(e => !string.IsNullOrWhiteSpace(e.Work_Local), () => 
			{
				RuleFor(e => e.Work_Local).Must(sageDataValidator.TaxLocalExists).WithMessage("The specified Work_Local does not exist");
			});
			RuleFor(e => e.Filing_Status).NotEmpty();
			// The guard means a blank Filing_Status gets only the NotEmpty error from the line
			// above, not a second "does not exist" message.
			When(e => !string.IsNullOrWhiteSpace(e.Filing_Status), () =>
			{
				RuleFor(e => e.Filing_Status).Must(filing => _filings.Contains(filing)).WithMessage("The specified Filing_Status does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Gender), () =>
			{
				// Each enum check passes the DTO property name and the same "PRM_MASTER__EMPLOYEE"
				// argument, so only the field name changes between checks.
				RuleFor(e => e.Gender).Must(gender => sageDataValidator.EnumValueExists("Gender", "PRM_MASTER__EMPLOYEE", gender)).WithMessage("The specified Gender does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Skill_Level), () =>
			{
				RuleFor(e => e.Skill_Level).Must(skillLevel => sageDataValidator.EnumValueExists("Skill_Level", "PRM_MASTER__EMPLOYEE", skillLevel)).WithMessage("The specified Skill_Level does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Job), () =>
			{
				RuleFor(e => e.Job).Must(sageDataValidator.JobExists).WithMessage("The specified Job does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.JC_Cost_Code), () =>
			{
				RuleFor(e => e.JC_Cost_Code).Must(sageDataValidator.StandardJobCostCodeExists).WithMessage("The specified JC_Cost_Code does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Equipment), () =>
			{
				RuleFor(e => e.Equipment).Must(sageDataValidator.EquipmentExists).WithMessage("The specified Equipment does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.EQ_Cost_Code), () =>
			{
				RuleFor(e => e.EQ_Cost_Code).Must(sageDataValidator.StandardEquipmentCostCodeExists).WithMessage("The specified EQ_Cost_Code does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Resident_State), () =>
			{
				RuleFor(e => e.Resident_State).Must(sageDataValidator.TaxStateExists).WithMessage("The specified Resident_State does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Resident_Local), () =>
			{
				RuleFor(e => e.Resident_Local).Must(sageDataValidator.TaxLocalExists).WithMessage("The specified Resident_Local does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Workers_Comp_State), () =>
			{
				RuleFor(e => e.Workers_Comp_State).Must(sageDataValidator.TaxStateExists).WithMessage("The specified Workers_Comp_State does not exist");
			});
			// Unlike most guards, IsNullOrEmpty lets a value of only spaces through, so "  " is
			// still sent to PayIdExists.
			When(e => !string.IsNullOrEmpty(e.Pay_ID), () => 
			{
 				RuleFor(e => e.Pay_ID).Must(sageDataValidator.PayIdExists).WithMessage("The specified Pay_ID does not exist");
			});
			When(e => !string.IsNullOrEmpty(e.Termination_Reason), () =>
			{
				RuleFor(e => e.Termination_Reason).Must(g => sageDataValidator.EnumValueExists("Termination_Reason", "PRM_MASTER__EMPLOYEE", g)).WithMessage("The specified Termination_Reason does not exist");
			});
			// Union_Local and Union_Class are checked only inside this block, so without a
			// Union_ID they are not checked at all.
			When(e => !string.IsNullOrWhiteSpace(e.Union_ID), () =>
			{
				RuleFor(e => e.Union_ID).Must(sageDataValidator.UnionExists).WithMessage("The specified Union_ID does not exist");
				When(e => !string.IsNullOrWhiteSpace(e.Union_Local), () =>
				{
					// Must((employee, value)) reads Union_ID from the same DTO, so a local is
					// checked against that union. The same local under another union can fail.
					RuleFor(e => e.Union_Local).Must((employee, unionLocal) => sageDataValidator.UnionLocalExists(employee.Union_ID, unionLocal)).WithMessage("The specified Union_Local does not exist");
				});
				When(e => !string.IsNullOrWhiteSpace(e.Union_Class), () =>
				{
					RuleFor(e => e.Union_Class).Must((employee, unionClass) => sageDataValidator.UnionClassExists(employee.Union_ID, unionClass)).WithMessage("The specified Union_Class does not exist");
				});
			});
			When(e => !string.IsNullOrWhiteSpace(e.Department), () =>
			{
				RuleFor(e => e.Department).Must(sageDataValidator.DepartmentExists).WithMessage("The specified Department does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Certified_Class), () =>
			{
				RuleFor(e => e.Certified_Class).Must(sageDataValidator.CertifiedClassExists).WithMessage("The specified Certified_Class does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.Ethnic), () => 
			{
				RuleFor(e => e.Ethnic).NotEmpty().Must(ethnic => sageDataValidator.EnumValueExists("Ethnic", "PRM_MASTER__EMPLOYEE", ethnic)).WithMessage("The specified Ethnic does not exist");
			});
			// The three ACA codes follow the same pattern as the other enum fields: they are
			// looked up only when non-blank.
			When(e => !string.IsNullOrWhiteSpace(e.ACA_Coverage_Code), () =>
			{
				RuleFor(e => e.ACA_Coverage_Code).NotEmpty().Must(value => sageDataValidator.EnumValueExists("ACA_Coverage_Code", "PRM_MASTER__EMPLOYEE", value)).WithMessage("The specified ACA_Coverage_Code does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.ACA_Exempt), () =>
			{
				RuleFor(e => e.ACA_Exempt).NotEmpty().Must(value => sageDataValidator.EnumValueExists("ACA_Exempt", "PRM_MASTER__EMPLOYEE", value)).WithMessage("The specified ACA_Exempt does not exist");
			});
			When(e => !string.IsNullOrWhiteSpace(e.ACA_Policy_Origin_Code), () =>
			{
				RuleFor(e => e.ACA_Policy_Origin_Code).NotEmpty().Must(value => sageDataValidator.EnumValueExists("ACA_Policy_Origin_Code", "PRM_MASTER__EMPLOYEE", value)).WithMessage("The specified ACA_Policy_Origin_Code does not exist");
			});
			// Because of the guard, this rule adds no check for a blank Termination_Reason.
			When(e => !string.IsNullOrWhiteSpace(e.Termination_Reason), () =>
			{
				RuleFor(e => e.Termination_Reason).NotEmpty().Must(value => sageDataValidator.EnumValueExists("Termination_Reason", "PRM_MASTER__EMPLOYEE", value)).WithMessage("The specified Termination_Reason does not exist");
			});
		}

		/// <summary>
		/// Contains on a string array compares values exactly and is case-sensitive, so "S" passes
		/// but "s" or " S" fail.
		/// </summary>
		readonly string[] _filings = new string[] { "NR", "H", "H2", "S", "S2", "M", "M2" };
	}
}
