namespace Syrofen.Domain
{
    /// <summary>
    /// Reads the values of fields for all elements of a domain element type.
    /// </summary>
    public interface IAlternativeRecordDataReader
    {
        /// <summary>
        /// The values of the field by element ID.
        /// </summary>
        object GetValues(string fieldName);
    }
}
