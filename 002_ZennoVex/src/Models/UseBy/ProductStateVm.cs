namespace ZennoVex.Models.UseBy
{
    /// <summary>
    /// State of a use-by product; values match the server's ProductState.
    /// </summary>
    public enum ProductStateVm
    {
        NotDone = 0,
        Done = 1,
        OffShow = 2,
        Reduced = 3
    }
}
