namespace Syrofen.Support.Support
{
    /// <summary>
    /// The numeric values of one field by element ID.
    /// </summary>
    public interface IHmIDToDoubleDictionary
    {
        /// <summary>
        /// The value of the element with the given ID.
        /// </summary>
        double this[int id] { get; }
    }
}
