using System;
using System.Linq;
using System.Reflection;

namespace XUtils.Attributes
{
    public class AttributesUtils
    {
        /// <summary>
        /// Finds the attribute T on the runtime field named by obj.ToString(), so it only resolves
        /// when that string is a field name of obj's type, as an enum value's member name is.
        /// </summary>
        public static T? GetAttribute<T>(object obj) where T : Attribute
        {
            return (T?)obj
                   .GetType()
                   .GetRuntimeField(obj.ToString()!)!
                   .GetCustomAttributes(typeof(T))
                   .SingleOrDefault();
        }

        /// <summary>
        /// For an enum value, ToString gives the member name, which is the field carrying the
        /// attribute. Combined flag values print as lists and match no field.
        /// </summary>
        public static DescriptionAttribute? GetDescriptionAttribute(object obj)
        {
            return obj
                      .GetType()
                      .GetRuntimeField(obj.ToString()!)
                      .GetCustomAttributes(typeof(DescriptionAttribute), false)
                      .SingleOrDefault() as DescriptionAttribute;
        }

        /// <summary>
        /// Returns defValue when the field has no DescriptionAttribute or its Name is blank, so
        /// callers get "---" by default instead of null.
        /// </summary>
        public static string? GetDescriptionAttributeName(object obj, string? defValue = "---")
        {
            var attr = obj
                      .GetType()
                      .GetRuntimeField(obj.ToString()!)
                      .GetCustomAttributes(typeof(DescriptionAttribute), false)
                      .SingleOrDefault() as DescriptionAttribute;

            if(attr == null) return defValue;
            if(string.IsNullOrWhiteSpace(attr.Name)) return defValue;

            return attr.Name;
        }
    }
}
