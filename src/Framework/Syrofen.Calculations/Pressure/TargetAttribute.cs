namespace Syrofen.Calculations.Pressure
{
    /// <summary>
    /// Target attributes of a SCADA element that cannot be alarmed on.
    /// </summary>
    public enum TargetAttribute
    {
        None = 0,
        UphillConductance,
        DownHillConductance,
        UphillResistance
    }
}
