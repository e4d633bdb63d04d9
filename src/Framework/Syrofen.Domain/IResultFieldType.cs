namespace Syrofen.Domain
{
    /// <summary>
    /// The type of a result field.
    /// </summary>
    public interface IResultFieldType : IFieldType
    {
    }
}
