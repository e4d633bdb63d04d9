namespace Syrofen.Calculations.Pressure
{
    /// <summary>
    /// How an alert compares a result with its criterion value.
    /// </summary>
    public enum ComparisonOperator
    {
        NotSet = 0,
        EqualTo,
        NotEqualTo,
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo
    }
}
