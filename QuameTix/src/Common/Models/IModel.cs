namespace QuameTix.Common.Models
{
    /// <summary>
    /// A model that copies itself: CopyTo returns an independent copy, CopyFrom takes every value
    /// of another instance.
    /// </summary>
    public interface IModel<T>
    {
        T CopyTo();

        void CopyFrom(T baseObject);
    }
}
