namespace Syrofen.Support.Support
{
    /// <summary>
    /// The values of one field by element ID.
    /// </summary>
    public interface IHmIDToObjectDictionary
    {
        /// <summary>
        /// The value of the element with the given ID.
        /// </summary>
        object this[int id] { get; }
    }
}
