/*
 * Abstract validator base that keeps a service-database context, stored as given, alongside the
 * inherited validation context. Subclasses supply ValidateAsync.
 */
using PriviNia.Core.ServiceDatabase;

namespace PriviNia.Core.Rules
{
    public abstract class SdbToConformedValidator<T> : Validator<T> where T : class, IServiceDatabaseObject
    {
        public SdbContextBase SdbContext { get; }

        public SdbToConformedValidator(IValidationContext validationContext, SdbContextBase sdbContext) : base(validationContext)
        {
            SdbContext = sdbContext;
        }
    }
}
