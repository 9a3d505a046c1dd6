/*
 * Where the app opens after login: start module and board, plus task view ids. AppSettings
 * replaces an unavailable StartModule with Dashboard.
 */
namespace ZennoVex.Services.App.Models.UserProfile
{
    public class StartSettings
    {
        public MobileModules StartModule { get; set; }
        public DashboardBoards StartedBoard { get; set; }
        public long MobileTaskView { get; set; }
        public long WebTaskView { get; set; }
    }
}
