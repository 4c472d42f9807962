/*
 * FluentValidation validator for the request. It defines no rules, so every request passes it.
 */
using FluentValidation;

namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.UpdateManyOriginalEstimateAction {
    public class UpdateManyOriginalEstimateValidator : AbstractValidator<UpdateManyOriginalEstimateRequest> {
        public UpdateManyOriginalEstimateValidator() {
        }
    }
}
