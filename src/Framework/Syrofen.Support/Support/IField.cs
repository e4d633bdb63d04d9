namespace Syrofen.Support.Support
{
    /// <summary>
    /// A named field of the model.
    /// </summary>
    public interface IField
    {
        /// <summary>
        /// The system name of the field.
        /// </summary>
        string Name { get; }
    }
}
