/*
 * A field-only attribute, at most one per field, carrying a name, a description and an Enable flag
 * that defaults to true.
 */
using System;

namespace XUtils.Attributes
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DescriptionAttribute : Attribute
    {
        public string? Name { get; set; }
        public string? Description { get; set; }
        public bool Enable { get; set; } = true;

        public DescriptionAttribute() { }

    }
}
