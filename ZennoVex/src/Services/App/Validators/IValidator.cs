/*
 * Validates a transition by comparing an old state with a new one and returns a ValidationResult
 * of the TEnum error codes.
 */
namespace ZennoVex.Services.App.Validators
{
    using System.Threading.Tasks;

    public interface IValidator<in T, TEnum>
    {
        Task<ValidationResult<TEnum>> Validate(T oldState, T newState);
    }
}
