using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// A field holding calculated results.
    /// </summary>
    public interface IResultField : IField
    {
    }
}
