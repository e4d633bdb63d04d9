/*
 * Gives each validation warning, alert and alarm message a named key whose value is its message
 * ID. The values are set explicitly, so adding or moving members changes no ID. EngineValidater
 * takes these keys in pairs: one for an ID that names no element, one for an element of the wrong
 * kind.
 */
namespace Syrofen.Support.User
{
    /// <summary>
    /// Keys of the messages written for validation warnings, alerts and alarms; each value is the message ID.
    /// </summary>
    public enum MessageKeys
    {
        Scada_SingleElementAlarmRefersToInvalidTargetElement = 67500,
        Scada_SingleElementAlarmReferenceElementTypeMismatch = 67501,
        Scada_SingleElementAlarmTargetAttributeNotSet = 67502,
        Key67503ModelElementLowLowAlarmThreshold = 67503,
        Key67504ModelElementLowAlarmThreshold = 67504,
        Key67505ModelElementHighAlarmThreshold = 67505,
        Key67506ModelElementHighHighAlarmThreshold = 67506,
        Alert_DomainTypeIsNotSet = 67507,
        Alert_IncludeSelectionSetFieldRefersToInvalidElement = 67508,
        Alert_IncludeSelectionSetIsNotASelectionSetType = 67509,
        Alert_TargetFieldNameIsNotSet = 67510,
        Alert_ComparisonOperatorNotSet = 67511,
        /// <summary>
        /// These six follow ComparisonOperator's order after NotSet, so GreaterThan (value 3) lines
        /// up with 67512 + 2 = 67514; the PipeAlertInfo block below keeps the same order.
        /// </summary>
        PressurePipeAlert_Equal = 67512,
        PressurePipeAlert_NotEqual = 67513,
        PressurePipeAlert_GreaterThan = 67514,
        PressurePipeAlert_GreaterThanOrEqualTo = 67515,
        PressurePipeAlert_LessThan = 67516,
        PressurePipeAlert_LessThanOrEqualTo = 67517,
        PipeAlertInfo_EqualTo = 67518,
        PipeAlertInfo_NotEqualTo = 67519,
        PipeAlertInfo_GreaterThan = 67520,
        PipeAlertInfo_GreaterThanOrEqualTo = 67521,
        PipeAlertInfo_LessThan = 67522,
        PipeAlertInfo_LessThanOrEqualTo = 67523,
        Scada_SingleElementAlarmTargetResultFieldNotValid = 67525
    }
}
