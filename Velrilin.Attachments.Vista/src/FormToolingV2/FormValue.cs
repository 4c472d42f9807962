using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Attachments.Vista.FormToolingV2
{
    /// <summary>
    /// Holds one field value along with flags for whether it was set, is active, and how validation
    /// may treat it.
    /// </summary>
    public class FormValue
    {
        private object data;

        public FormValue()
        {
            IsSet = false;
            ShouldValidationOverrideValue = true;
            ShouldValidate = true;
        }

        public FormValue(object value, bool isSet)
        {
            // Assigning Value marks the value as set, and the next line then overrides that with
            // isSet.
            Value = value;
            IsSet = isSet;
            ShouldValidationOverrideValue = true;
            ShouldValidate = true;
        }

        public object Value
        {
            get
            {
                return data;
            }
            set
            {
                // Every assignment marks the value as set, null included.
                data = value;
                IsSet = true;
            }
        }

        /// <summary>
        /// Gets a typesafe value.
        /// You must know the type requested before calling this method, as this helper method makes assumptions
        /// based on its value. For example, if the value is a Newtonsoft.Json.Linq.JValue, this method will assume
        /// it can pass it through as its Value parameter.
        /// </summary>
        /// <typeparam name="T">Type identifier for return value.</typeparam>
        /// <returns>Type-safe value depending on the situation.</returns>
        public T GetValue<T>()
        {
            var jVal = Value as JValue;
            if (jVal != null) return jVal.Value<T>();

            // Strings and other convertibles go through Convert.ChangeType, using the underlying
            // type of a nullable target; it throws on an incompatible value.
            if (Value is IConvertible) return (T)Convert.ChangeType(Value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));

            // No other choice but to convert it; assume a nullable is being requested.
            if (Value == null) return default(T); 

            return (T)Value; // Return value as type specified.
        }

        public int GetIntValue()
        {
            // A null Value gives 0 rather than throwing.
            return Convert.ToInt32(Value);
        }

        public bool IsSet { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// When true, an output from a validation procedure replaces a value that is already set.
        /// </summary>
        public bool ShouldValidationOverrideValue { get; set; }

        public bool ShouldValidate { get; set;  }
    }
}
