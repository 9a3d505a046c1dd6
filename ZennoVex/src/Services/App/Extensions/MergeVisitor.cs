/*
 * Wraps an optional merge predicate: IsMergeAllowed passes both fields plus SectionId to it, and
 * returns true when no predicate is set.
 */
using System;

namespace ZennoVex.Services.App.Extensions
{
    public class MergeVisitor<T>
    {
        public Func<T, T, string, bool> IsMergeAllowedDelegate { get; set; }
        public string SectionId { get; set; }

        public bool IsMergeAllowed(T toField, T fromField)
        {
            return IsMergeAllowedDelegate?.Invoke(toField, fromField, SectionId) ?? true;
        }
    }
}
