namespace Syrofen.Domain
{
    /// <summary>
    /// Manages the elements of one domain element type.
    /// </summary>
    public interface IDomainElementManager
    {
        /// <summary>
        /// The data set the elements belong to.
        /// </summary>
        IDomainDataSet DomainDataSet { get; }
    }
}
