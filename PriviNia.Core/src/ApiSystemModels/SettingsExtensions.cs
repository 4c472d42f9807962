/*
 * Reads the setting row named after the SettingsForm property picked by an expression, and
 * deserializes its JSON value into that property's type, with a synchronous and an asynchronous
 * form.
 */
using Newtonsoft.Json;
using SqlGenerator.Extensions;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;


namespace PriviNia.Core.ApiSystemModels
{
    public static class SettingsExtensions
    {
        public static T GetSetting<T>(this AccountDbContext context, Expression<global::System.Func<SettingsForm, T>> settingExpression)
        {
            var memberName = settingExpression.GetPropertyAccessor();

            // Name has a unique index, so at most one row matches; a missing row gives default(T),
            // for example 0 for int or null for string.
            var setting = context.Settings.SingleOrDefault(s => s.Name == memberName);
            if (setting == null)
            {
                return default(T);
            }

            return JsonConvert.DeserializeObject<T>(setting.Value);
        }

        public static async Task<T> GetSettingAsync<T>(this AccountDbContext context, Expression<global::System.Func<SettingsForm, T>> settingExpression, CancellationToken cancellationToken)
        {
            var memberName = settingExpression.GetPropertyAccessor();

            // Same path as GetSetting, with the token passed to the query.
            var setting = await context.Settings.SingleOrDefaultAsync(s => s.Name == memberName, cancellationToken);
            if (setting != null)
            {
                return JsonConvert.DeserializeObject<T>(setting.Value);
            }

            return default(T);
        }
    }
}
