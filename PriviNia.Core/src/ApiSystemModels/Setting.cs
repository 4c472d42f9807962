/*
 * Stores a named setting as a string value, and checks setting names and candidate values against
 * the public instance properties of SettingsForm.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using System.Reflection;

namespace PriviNia.Core.ApiSystemModels
{
    public class Setting
    {
        public int Id { get; set; }

        [Index("IX_Settings_Name", IsUnique = true)]
        [MaxLength(100)]
        public string Name { get; set; }

        public string Value { get; set; }

        private static PropertyInfo GetSettingProperty(string settingName)
        {
            // The lookup is case-sensitive, so a setting name must match a SettingsForm property
            // exactly.
            return typeof(SettingsForm).GetProperty(settingName, BindingFlags.Instance | BindingFlags.Public);
        }

        public static bool DoesSettingExist(string settingName) => GetSettingProperty(settingName) != null;

        public static bool IsSettingValueValid(string settingName, object potentialValue)
        {
            var property = GetSettingProperty(settingName);
            if (property == null)
                return false;


            try
            {
                // The value is serialized to JSON and read back as the property's type; only a
                // JsonReaderException counts as invalid, and the converted result is thrown away.
                JsonConvert.DeserializeObject(JsonConvert.SerializeObject(potentialValue), property.PropertyType);
                return true;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }
    }
}
