namespace Syrofen.Support.Units
{
    /// <summary>
    /// The units that results and criteria are stored in.
    /// </summary>
    public enum Unit
    {
        None,
        Feet,
        GPM,
        PSI,
        VelocityFeetPerSecond,
        CubicFeet
    }
}
