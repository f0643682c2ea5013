using System;
using System.ComponentModel;
using System.Reflection;

namespace VideoOS.Diagnostics.Tools.Core.Helpers
{
    public static class EnumHelper
    {
        /// <summary>
        /// The text of the value's [Description], or null when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }
    }
}
