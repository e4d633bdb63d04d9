namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// The field holding the criterion values of the alert definitions.
    /// </summary>
    public interface IAlertCriterionValueUnitiedField
    {
        /// <summary>
        /// The criterion value of the alert definition with the given ID.
        /// </summary>
        double GetDoubleValue(int id);
    }
}
