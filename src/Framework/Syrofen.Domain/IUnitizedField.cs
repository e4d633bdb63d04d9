using Syrofen.Support.Units;

namespace Syrofen.Domain
{
    /// <summary>
    /// A field whose values are stored in a unit.
    /// </summary>
    public interface IUnitizedField
    {
        UnitConversionManager.UnitIndex StorageUnitIndex { get; }
    }
}
