namespace Syrofen.Domain
{
    /// <summary>
    /// The type of a field.
    /// </summary>
    public interface IFieldType
    {
        /// <summary>
        /// The name of the numeric formatter of the field's values.
        /// </summary>
        string NumericFormatterName { get; }
    }
}
