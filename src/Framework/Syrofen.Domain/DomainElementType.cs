namespace Syrofen.Domain
{
    /// <summary>
    /// IDs of the domain element types.
    /// </summary>
    public enum DomainElementType
    {
        Scada = 23,
        AlertMessages
    }
}
