namespace Syrofen.Domain
{
    /// <summary>
    /// The kinds of element a model holds.
    /// </summary>
    public enum ModelingElementType
    {
        ModelingElement,
        AlertMessage,
        SelectionSet
    }
}
