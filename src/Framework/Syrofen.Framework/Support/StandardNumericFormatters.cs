namespace Syrofen.Framework.Support
{
    /// <summary>
    /// The standard numeric formatters; the name is the one written with a result.
    /// </summary>
    public enum StandardNumericFormatters
    {
        Head = 14,
        Flow = 15,
        Scalar = 24,
        Pressure = 28,
        Velocity = 45,
        Volume = 58,
        Headloss = 71
    }
}
