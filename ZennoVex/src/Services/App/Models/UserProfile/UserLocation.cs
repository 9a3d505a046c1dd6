/*
 * A location assigned to the user, with nullable primary and last-login flags.
 */
namespace ZennoVex.Services.App.Models.UserProfile
{
    public class UserLocation : Entity
    {
        public string Name { get; set; }
        public string LevelName { get; set; }
        public bool? IsPrimary { get; set; }
        public bool? IsLastLogin { get; set; }        
    }
}
