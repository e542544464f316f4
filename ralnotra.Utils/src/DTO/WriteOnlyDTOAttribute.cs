/*
 * Marker for DTO properties that ToDTO leaves unfilled.
 */
using System;

namespace ralnotra.Utils.DTO
{
    [AttributeUsage(AttributeTargets.Property, Inherited=true)]
    public class WriteOnlyDTOAttribute : Attribute
    {
    }
}
