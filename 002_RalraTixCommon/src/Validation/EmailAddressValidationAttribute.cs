using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace RalraTix.Common.Validation
{
    /// <summary>
    /// Accepts text of the form name@domain.tld with no spaces; null and empty text fail.
    /// </summary>
    public class EmailAddressValidationAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            return value is string text && Regex.IsMatch(text, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }
    }
}
