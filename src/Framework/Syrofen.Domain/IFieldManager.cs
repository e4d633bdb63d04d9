namespace Syrofen.Domain
{
    /// <summary>
    /// Manages the fields of a model.
    /// </summary>
    public interface IFieldManager
    {
        /// <summary>
        /// The result field with the given name in the given group and table, or null when there is none.
        /// </summary>
        object ResultField(string fieldName, string groupName, string tableName);
    }
}
