using System;
using System.Linq;

namespace WPF.Common
{
    public static class Utility
    {
        /// <summary>
        /// Copies the readable properties of source into a new T by name; names T lacks are skipped.
        /// </summary>
        public static T GetConversionResult<T>(object source) where T : new()
        {
            T result = new T();
            if (source == null)
                return result;
            foreach (var from in source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var to = typeof(T).GetProperty(from.Name);
                if (to == null || !to.CanWrite || to.GetIndexParameters().Length > 0)
                    continue;
                to.SetValue(result, ConvertTo(from.GetValue(source, null), to.PropertyType), null);
            }
            return result;
        }

        /// <summary>
        /// True when both are null, or both are of one type with equal property values.
        /// </summary>
        public static bool CheckIsEqual(object first, object second)
        {
            if (first == null || second == null)
                return first == second;
            if (first.GetType() != second.GetType())
                return false;
            return first.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .All(p => Equals(p.GetValue(first, null), p.GetValue(second, null)));
        }

        /// <summary>
        /// Converts a value to a property's type, nullable types included (null stays null).
        /// </summary>
        public static object ConvertTo(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull || (value is string && ((string)value).Length == 0 && target != typeof(string)))
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, value);
            if (target == typeof(bool) && value is string)
                return (string)value == "1" || String.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
