namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// A task view model whose status is of the enum type TEnum.
    /// </summary>
    public interface IGenericTaskVm<TEnum>
    {
    }
}
