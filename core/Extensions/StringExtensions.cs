using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace VideoOS.Diagnostics.Tools.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The value of the enum T whose [Description] is this text.
        /// </summary>
        /// <exception cref="ArgumentException">No value of T has this description.</exception>
        public static T GetValueFromDescription<T>(this string description) where T : Enum
        {
            FieldInfo field = typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => f.GetCustomAttribute<DescriptionAttribute>()?.Description == description);
            if (field == null)
            {
                throw new ArgumentException($"No {typeof(T).Name} has the description \"{description}\".", nameof(description));
            }
            return (T)field.GetValue(null);
        }
    }
}
