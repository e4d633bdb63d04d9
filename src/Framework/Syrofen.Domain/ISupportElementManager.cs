namespace Syrofen.Domain
{
    /// <summary>
    /// Manages the support elements of one domain element type.
    /// </summary>
    public interface ISupportElementManager
    {
        /// <summary>
        /// The support element field with the given name.
        /// </summary>
        object SupportElementField(string fieldName);
    }
}
