/*
 * The tests cover what Open does with alarm and alert definitions. Good definitions open under
 * validation and are then checked. Each faulty definition records a warning that SaveAlertMessages
 * writes to the network's file, and the definition is either skipped or kept. Validation with
 * warnings throws an exception carrying them. Disabled alerts and inactive alarms give no
 * messages.
 */
using System.IO;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Support.User.Exceptions;
using Xunit;

namespace Syrofen.Calculations.Pressure.Alerts.Tests
{
    /// <summary>
    /// Job 1: loading and validating the definitions.
    /// </summary>
    public class LoadTests
    {
        [Fact]
        public void GoodDefinitionsLoadWithoutWarningsAndAreChecked()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Alarm();
            network.Alert(501, ComparisonOperator.LessThan, 25);

            // Opening under validation must not throw here, which shows the two definitions raise
            // no warnings.
            network.Open(validating: true);
            var messages = network.Check(0, 10);

            // J-101 at 10 is below the low-low alarm (20) and below the alert's 25. The alarm is
            // expected before the alert, and J-102 and T-103 at 50 report nothing.
            Assert.Collection(messages,
                alarm => Assert.Equal((MessageKeys.Key67503ModelElementLowLowAlarmThreshold, 101),
                    (alarm.MessageKey, alarm.ModelElementID)),
                alert => Assert.Equal((MessageKeys.PipeAlertInfo_LessThan, 101, 501),
                    (alert.MessageKey, alert.ModelElementID, alert.AlertID)));
        }

        /// <summary>
        /// Element 401 is the SCADA alarm and 501 the alert. `skipped` says whether the faulty
        /// definition is left out of the check. When it is not, the alert still runs over every
        /// junction: J-101 and J-102 at 10 give 2 messages.
        /// </summary>
        [Theory]
        [InlineData("target element missing", 67500, 401, true)]
        [InlineData("target element not a modeling element", 67501, 401, true)]
        [InlineData("target attribute not set", 67502, 401, true)]
        [InlineData("no result field for the target attribute", 67525, 401, true)]
        [InlineData("element type not set", 67507, 501, true)]
        [InlineData("selection set missing", 67508, 501, false)]
        [InlineData("selection set not a selection set", 67509, 501, false)]
        [InlineData("field name not set", 67510, 501, true)]
        [InlineData("comparison operator not set", 67511, 501, true)]
        public void EachProblemGivesItsWarning(string problem, int messageId, int elementId, bool skipped)
        {
            using AlertNetwork network = new AlertNetwork();
            switch (problem)
            {
                // Element 999 was never added to the model, so the stub reports domain type 0 for
                // it.
                case "target element missing": network.Alarm(targetElementId: 999); break;
                // Element 301 is the selection set, not a modeling element.
                case "target element not a modeling element": network.Alarm(targetElementId: 301); break;
                case "target attribute not set": network.Alarm(); network.Model.SetValue(401, "TargetAttribute", null); break;
                // Only attributes -54, -60 and 0 have result fields, so -53 has none.
                case "no result field for the target attribute": network.Alarm(targetAttribute: -53); break;
                case "element type not set": network.Alert(501, ComparisonOperator.LessThan, 25, elementTypeId: 0); break;
                case "selection set missing": network.Alert(501, ComparisonOperator.LessThan, 25, selectionSetId: 999); break;
                // Element 201 is a pipe, so it cannot serve as a selection set.
                case "selection set not a selection set": network.Alert(501, ComparisonOperator.LessThan, 25, selectionSetId: 201); break;
                // An empty field name makes the Alert helper store an empty criterion string.
                case "field name not set": network.Alert(501, ComparisonOperator.LessThan, 25, fieldName: ""); break;
                case "comparison operator not set": network.Alert(501, ComparisonOperator.NotSet, 25); break;
            }

            network.Open();
            var messages = network.Check(0, 10, 10);
            // This writes the file read below. It is called even when no check message exists, so
            // the warning still reaches the file.
            network.Manager.SaveAlertMessages(1);

            // A selection set that is not valid leaves the alert over all elements of its type.
            Assert.Equal(skipped ? 0 : 2, messages.Count);
            using BinaryReader file = network.ReadFile();
            // The first two Int32 values are each expected to be 1.
            Assert.Equal((1, 1), (file.ReadInt32(), file.ReadInt32()));
            Assert.Equal((byte)NotificationLevel.Warning, file.ReadByte());
            Assert.Equal((uint)messageId, file.ReadUInt32());
            // The next Int32 is expected to be 23 for the SCADA element and 24 for the alert
            // definition.
            Assert.Equal(elementId == 401 ? 23 : 24, file.ReadInt32());
            Assert.Equal(elementId, file.ReadInt32());
            // The record ends with a count that matches the number of messages the check returned.
            Assert.Equal(messages.Count, file.ReadInt32());
        }

        [Fact]
        public void AlarmOnAnAttributeThatCannotAlarmIsSkippedWithoutWarning()
        {
            using AlertNetwork network = new AlertNetwork();
            // A pressure of 10 would otherwise give a low-low alarm. Open under validation throws
            // whenever a warning exists, as the next test shows. The absence of a throw here
            // therefore proves that this skip raises no warning.
            network.Alarm(targetAttribute: (int)TargetAttribute.UphillConductance);

            network.Open(validating: true);

            Assert.Empty(network.Check(0, 10));
        }

        [Fact]
        public void ValidatingWithWarningsThrowsCarryingThem()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Alarm();
            network.Model.SetValue(401, "TargetAttribute", null);
            network.Alert(501, ComparisonOperator.NotSet, 25);

            // Each faulty definition contributes its own notification: the SCADA element first
            // (67502), then the alert (67511).
            EngineFatalErrorException e = Assert.Throws<EngineFatalErrorException>(() => network.Open(validating: true));

            Assert.Equal(new[] { 67502, 67511 }, System.Array.ConvertAll(e.UserNotifications, n => n.MessageId));
        }

        [Fact]
        public void DisabledAlertAndInactiveAlarmAreNotChecked()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Alarm();
            network.Model.SetValue(401, "ActiveAlarms", ActiveAlarmsEnum.NoAlarmActive);
            network.Alert(501, ComparisonOperator.LessThan, 25);
            network.Model.SetValue(501, "AlertMessage_Enable", false);

            // Validation passes, and pressure 10 at J-101 would trigger both definitions if either
            // were active.
            network.Open(validating: true);

            Assert.Empty(network.Check(0, 10));
        }
    }
}
