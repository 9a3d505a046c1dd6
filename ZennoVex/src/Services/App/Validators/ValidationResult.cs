/*
 * Holds the errors a validator collects; it is valid exactly when that list is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.Services.App.Validators
{
    public class ValidationResult<TEnum>
    {
        public bool IsValid => !this.ValidationErrors.Any();

        public bool IsSilent { get; set; }

        public IList<TEnum> ValidationErrors { get; set; } = new List<TEnum>();
    }
}
