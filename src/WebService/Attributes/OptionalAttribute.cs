/*
 * Marks a method parameter as optional; the attribute holds no data.
 */
using System;

namespace Dorbevio.API.Utilities.Utility.WebService.Attributes
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class OptionalAttribute : Attribute
    {
        public OptionalAttribute()
        {
        }
    }
}
