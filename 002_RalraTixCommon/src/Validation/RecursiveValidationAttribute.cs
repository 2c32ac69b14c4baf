using System;

namespace RalraTix.Common.Validation
{
    /// <summary>
    /// Marks a property whose value's own annotated properties are validated along with its owner
    /// by ValidatableBindableBase.ValidateProperties. A null value is skipped.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RecursiveValidationAttribute : Attribute
    {
    }
}
