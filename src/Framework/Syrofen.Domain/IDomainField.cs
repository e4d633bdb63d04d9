namespace Syrofen.Domain
{
    /// <summary>
    /// A field of the domain model.
    /// </summary>
    public interface IDomainField
    {
        /// <summary>
        /// The type of the field, which names its numeric formatter.
        /// </summary>
        IFieldType FieldType { get; }
    }
}
