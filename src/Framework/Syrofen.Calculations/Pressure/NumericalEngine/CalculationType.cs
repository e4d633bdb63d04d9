namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// The kind of calculation the engine runs.
    /// </summary>
    public enum CalculationType
    {
        SteadyState,
        ExtendedPeriod
    }
}
