namespace Syrofen.Calculations.Pressure
{
    /// <summary>
    /// The engine results a definition can be checked against.
    /// </summary>
    public enum TargetResult
    {
        /// <summary>No engine result: the model's stored results are checked.</summary>
        None = 0,
        NULL = None,
        Node = None,
        Pressure,
        High_Pressure,
        Low_Pressure,
        Demands,
        TotalFlows,
        TankLevel,
        TotalHeads,
        SuctionNodeTotalHead,
        DischargeNodeTotalHead,
        Velocities,
        Headlosses,
        MinorHeadlosses,
        TankFlows
    }
}
