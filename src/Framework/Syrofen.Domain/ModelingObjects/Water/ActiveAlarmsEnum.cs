namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// The alarms that are active on a SCADA element.
    /// </summary>
    public enum ActiveAlarmsEnum
    {
        NoAlarmActive = 0,
        LowAlarmActive,
        HighAlarmActive,
        LowAndHighAlarmsActive,
        AllAlarmsActive
    }
}
