
/*
 * Base view model identified by Id: two instances with equal, non-null Ids compare equal and share
 * a hash, otherwise reference identity applies.
 */
namespace ZennoVex.Models.Common
{
    public class IdVm: BaseVm
    {
        #region -- Public properties --

        private string _id;
        public virtual string Id { get => _id; set { _id = value; OnPropertyChanged(); } }

        public override bool Equals(object obj)
        {
            if (obj is IdVm otherVm && otherVm.Id != null && this.Id != null)
                return otherVm.Id == this.Id;
            else
                return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Falls back to the object hash while Id is null, which matches Equals.
            if (this.Id == null)
                return base.GetHashCode();
            else
                return this.Id.GetHashCode();
        }

        #endregion
    }
}
