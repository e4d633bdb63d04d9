namespace Syrofen.Domain
{
    /// <summary>
    /// Manages the modeling elements of one domain element type.
    /// </summary>
    public interface IModelingElementManager : IDomainElementManager
    {
    }
}
