namespace ZennoVex.Services.Navigation
{
    /// <summary>
    /// Details is -1 so it stays apart from the positive stacks. NotDefined means no stack was
    /// chosen.
    /// </summary>
    public enum NavigationStack
    {
        NotDefined = 0,
        Main = 1,
        Master = 2,
        Details = -1
    }
}
