/*
 * Holds one field's value together with flags for set, active and validate. Assigning Value marks
 * the field set. The typed getters unwrap JSON values or convert plain objects.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Attachments.Vista.FormTooling
{
    public class FormValue
    {
        private object data;

        public FormValue()
        {
            this.IsSet = false;
            this.ShouldValidate = true;
        }

        public FormValue(object value, bool isSet)
        {
            // The Value setter sets IsSet to true; the next line overwrites that with the caller's
            // isSet.
            this.Value = value;
            this.IsSet = isSet;
            this.ShouldValidate = true;
        }

        public object Value
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data = value;
                this.IsSet = true;
            }
        }

        public T GetValue<T>()
        {
            if (Value is JValue jValue)
            {
                // JSON-sourced values are converted through Newtonsoft, so a JValue holding 5 can
                // be read as int or long. Null returns default(T). Any other value is cast
                // directly, which throws if the boxed type differs from T.
                return jValue.Value<T>();
            }

            if (this.Value == null)
            {
                return default;
            }

            return (T)this.Value;
        }

        public int GetIntValue()
        {
            // Convert.ToInt32 returns 0 for null and throws for text that is not numeric.
            return Convert.ToInt32(this.Value);
        }
        public bool IsSet { get; set; }
        public bool IsActive { get; set; }
        public bool ShouldValidate { get; set; }
    }
}
