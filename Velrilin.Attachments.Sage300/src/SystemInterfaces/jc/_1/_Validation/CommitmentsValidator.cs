/*
 * Declares a validator for CommitmentDto that adds no rules of its own, so any checks come from
 * SageValidator, which receives the injected ISageDataValidator.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using Velrilin.Attachments.Sage300.Validations;


namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Validation
{
    public class CommitmentsValidator : SageValidator<CommitmentDto>
    {
        public CommitmentsValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
        }
    }
}
