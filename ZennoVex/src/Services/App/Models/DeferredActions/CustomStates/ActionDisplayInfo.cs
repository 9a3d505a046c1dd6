/*
 * The text, date, user and id shown for a deferred action. Title is virtual, so a subclass can
 * compute it instead of storing it.
 */
using System;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.DeferredActions.CustomStates
{
    public class ActionDisplayInfo
    {
        public virtual string Title { get; set; }
        public string AdditionalInfo { get; set; }
        public DateTime? Date { get; set; }
        public string Info { get; set; }
        public User User { get; set; }
        public string Id { get; set; }
    }
}
