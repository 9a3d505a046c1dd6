/*
 * Lists the empty stub detail kinds that one AddStubEmptyToDetail overload takes, with Empty = 0.
 */
namespace ZennoVex.ViewModels.MainPage.StubPages
{
    public enum StubEmptyDetailTypes
    {
        Empty = 0,

        Manual = 1,

        Data = 2,

        Task = 3,

        KnowledgeBase = 4,

        QuickWalk = 5,

        StoreVisit = 6,

        Ticket = 7
    }
}
