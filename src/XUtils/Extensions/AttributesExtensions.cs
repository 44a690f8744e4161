/*
 * Extension form of AttributesUtils.GetDescriptionAttribute, callable on any object.
 */
using XUtils.Attributes;

namespace XUtils.Extensions
{
    public static class AttributesExtensions
    {
        public static DescriptionAttribute? GetDescriptionAttribute(this object obj) => AttributesUtils.GetDescriptionAttribute(obj);
    }
}
