/*
 * Declares a single call that raises the bad connection error alert.
 */
namespace ZennoVex.Services.Utilities.Error
{
    public interface IErrorService
    {
        void BadConnectionErrorAlert();
    }
}
