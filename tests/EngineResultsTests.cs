/*
 * Each test builds its own AlertNetwork, adds SCADA element 401 (alarms at 20, 30, 80 and 100) or
 * alert definitions, and opens the AlertManager. It then sets the engine's node or link results
 * for time step 0 and compares the messages from CheckForHydraulicAlerts field by field. The
 * `using` declaration disposes the network at the end of each test, which deletes its temporary
 * file.
 */
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Pressure.Alerts.Tests
{
    /// <summary>
    /// Job 2: checking the engine's results of one time step.
    /// </summary>
    public class EngineResultsTests
    {
        /// <summary>
        /// The rows pin the band edges for pressures at J-101. A low band is crossed only strictly
        /// below its threshold: 20 gives the low alert, not low-low, and 30 gives nothing. A high
        /// band is crossed at or above its threshold: 80 gives the high alert. The value 100 gives
        /// only the high-high alarm, as Assert.Single requires.
        /// </summary>
        [Theory]
        [InlineData(10f, MessageKeys.Key67503ModelElementLowLowAlarmThreshold, NotificationLevel.Alarm, 20f)]
        [InlineData(20f, MessageKeys.Key67504ModelElementLowAlarmThreshold, NotificationLevel.Alert, 30f)]
        [InlineData(29.99f, MessageKeys.Key67504ModelElementLowAlarmThreshold, NotificationLevel.Alert, 30f)]
        [InlineData(30f, null, null, null)]
        [InlineData(79.99f, null, null, null)]
        [InlineData(80f, MessageKeys.Key67505ModelElementHighAlarmThreshold, NotificationLevel.Alert, 80f)]
        [InlineData(100f, MessageKeys.Key67506ModelElementHighHighAlarmThreshold, NotificationLevel.Alarm, 100f)]
        public void AlarmGivesTheThresholdTheValueCrosses(float pressure, MessageKeys? key, NotificationLevel? level,
            float? threshold)
        {
            using AlertNetwork network = new AlertNetwork();
            // With its defaults the alarm targets J-101 on attribute -54. That pairs the junction
            // type with the -54 result field that the AlertNetwork constructor registers.
            network.Alarm();
            network.Open();

            var messages = network.Check(0, pressure);

            if (key == null)
            {
                Assert.Empty(messages);
                return;
            }
            AlertMessage alarm = Assert.Single(messages);
            // The message names the target J-101 and its junction type, not SCADA element 401. The
            // target value is the pressure that was set.
            Assert.Equal((key.Value, level.Value, threshold.Value, pressure, 101, AlertNetwork.Junction),
                (alarm.MessageKey, alarm.MessageLevel, alarm.ThresholdValue, alarm.TargetValue, alarm.ModelElementID,
                alarm.ModelElementTypeID));
            Assert.Equal(("IdahoPressureNodeResults_NodePressure", Unit.PSI, "pressure"),
                (alarm.TargetResultName, alarm.StorageUnit, alarm.StandardFormatterName));
        }

        /// <summary>
        /// Criterion 50: 50.0005 and 49.9995 count as equal and 50.002 and 49.998 do not. The
        /// operators therefore compare with a tolerance between 0.0005 and 0.002.
        /// </summary>
        [Theory]
        [InlineData(ComparisonOperator.EqualTo, 50.0005f, true, MessageKeys.PipeAlertInfo_EqualTo)]
        [InlineData(ComparisonOperator.EqualTo, 50.002f, false, MessageKeys.PipeAlertInfo_EqualTo)]
        [InlineData(ComparisonOperator.NotEqualTo, 50.0005f, false, MessageKeys.PipeAlertInfo_NotEqualTo)]
        [InlineData(ComparisonOperator.NotEqualTo, 49.998f, true, MessageKeys.PipeAlertInfo_NotEqualTo)]
        [InlineData(ComparisonOperator.GreaterThan, 50.0005f, false, MessageKeys.PipeAlertInfo_GreaterThan)]
        [InlineData(ComparisonOperator.GreaterThan, 50.002f, true, MessageKeys.PipeAlertInfo_GreaterThan)]
        [InlineData(ComparisonOperator.GreaterThanOrEqualTo, 49.9995f, true, MessageKeys.PipeAlertInfo_GreaterThanOrEqualTo)]
        [InlineData(ComparisonOperator.GreaterThanOrEqualTo, 49.998f, false, MessageKeys.PipeAlertInfo_GreaterThanOrEqualTo)]
        [InlineData(ComparisonOperator.LessThan, 49.9995f, false, MessageKeys.PipeAlertInfo_LessThan)]
        [InlineData(ComparisonOperator.LessThan, 49.998f, true, MessageKeys.PipeAlertInfo_LessThan)]
        [InlineData(ComparisonOperator.LessThanOrEqualTo, 50.0005f, true, MessageKeys.PipeAlertInfo_LessThanOrEqualTo)]
        [InlineData(ComparisonOperator.LessThanOrEqualTo, 50.002f, false, MessageKeys.PipeAlertInfo_LessThanOrEqualTo)]
        public void AlertComparesWithinItsAccuracy(ComparisonOperator comparisonOperator, float pressure, bool alerts,
            MessageKeys key)
        {
            using AlertNetwork network = new AlertNetwork();
            // No selection set is given (0), so the alert covers every junction.
            network.Alert(501, comparisonOperator, 50);
            // This replaces the Alert priority that AddAlertMessage stores, so the expected level
            // is Alarm.
            network.Model.SetValue(501, "AlertPriority", (int)NotificationLevel.Alarm);
            network.Open();

            // J-102 and T-103 stay far from the criterion; the tank is not a junction.
            var messages = network.Check(0, pressure, 0, 50);

            if (!alerts)
            {
                // J-102 at 0 is still below 50, so LessThan or NotEqualTo may report it. Only
                // J-101's absence is checked.
                Assert.DoesNotContain(messages, m => m.ModelElementID == 101);
                return;
            }
            AlertMessage alert = Assert.Single(messages, m => m.ModelElementID == 101);
            Assert.Equal((key, NotificationLevel.Alarm, 50f, Unit.PSI, "pressure"),
                (alert.MessageKey, alert.MessageLevel, alert.ThresholdValue, alert.StorageUnit, alert.StandardFormatterName));
        }

        /// <summary>
        /// P-202 at 6 also exceeds 4, so the single message proves that membership of set 301 (only
        /// P-201) limits the alert.
        /// </summary>
        [Fact]
        public void AlertOverASelectionSetReportsOnlyItsMembers()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Alert(502, ComparisonOperator.GreaterThan, 4, "IdahoPipeResults_PipeVelocity", AlertNetwork.Pipe, 301);
            network.Open();
            // Link results are set directly after Open, because Check sets only node results.
            network.Engine.SetLinkResults("201", 0, 5.5f, 0, 0);
            network.Engine.SetLinkResults("202", 0, 6f, 0, 0);

            AlertMessage alert = Assert.Single(network.Manager.CheckForHydraulicAlerts(0));

            Assert.Equal((201, 5.5f, Unit.VelocityFeetPerSecond), (alert.ModelElementID, alert.TargetValue, alert.StorageUnit));
        }

        [Fact]
        public void AlarmOnALinkEndAttributeReadsTheEndNode()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Model.AddResultField(new ModelResultField("IdahoPipeResults_HglAtEnd", "IdahoPipeResults",
                AlertNetwork.Pipe, -46, UnitConversionManager.UnitIndex.Feet, "Head"));
            // The alarm keeps the thresholds 20, 30, 80 and 100 when it targets P-201. Without the
            // -46 pipe field added above, there would be no result field for this attribute.
            network.Alarm(201, -46);
            network.Open();

            // P-201 runs from J-101 (head 110) to J-102 (head 190, above the high-high alarm).
            AlertMessage alarm = Assert.Single(network.Check(0, 10, 90));

            Assert.Equal((MessageKeys.Key67506ModelElementHighHighAlarmThreshold, 190f, 201),
                (alarm.MessageKey, alarm.TargetValue, alarm.ModelElementID));
        }

        [Fact]
        public void AlarmOnDemandReadsTheCalculatedDemand()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Model.AddResultField(new ModelResultField("IdahoPressureNodeResults_Demand", "IdahoPressureNodeResults",
                AlertNetwork.Junction, -297, UnitConversionManager.UnitIndex.GPM, "Flow"));
            network.Alarm(101, -297);
            network.Open();

            // The engine's demand, after the patterns, is above the high alarm.
            network.Engine.SetNodeResults("101", 50, 150, 85, 0, 0);
            // CheckForHydraulicAlerts is called directly because Check would overwrite J-101's
            // results with a demand of 0. Demand 85 lies at or above 80 and below 100, so only the
            // high alert fires.
            AlertMessage alarm = Assert.Single(network.Manager.CheckForHydraulicAlerts(0));

            Assert.Equal((MessageKeys.Key67505ModelElementHighAlarmThreshold, 85f), (alarm.MessageKey, alarm.TargetValue));
        }

        [Fact]
        public void MessagesAreKeptPerTimeStep()
        {
            using AlertNetwork network = new AlertNetwork();
            // LessThan 25 over junctions: step 0 reports J-101 at 10, step 1 reports J-102 at 10,
            // and step 2 has nothing below 25. T-103 is a tank, so it is never checked.
            network.Alert(501, ComparisonOperator.LessThan, 25);
            network.Open();

            network.Check(0, 10, 50);
            network.Check(1, 50, 10);
            network.Check(2, 50, 50);

            // Only two entries exist after three steps, so a step without messages adds no entry
            // to AlertMessageList.
            Assert.Equal(2, network.Manager.AlertMessageList.Count);
            // Each entry is cast to the message list of one step before its single message is
            // taken.
            Assert.Equal(101, Assert.Single((System.Collections.Generic.List<AlertMessage>)network.Manager.AlertMessageList[0]).ModelElementID);
            Assert.Equal(102, Assert.Single((System.Collections.Generic.List<AlertMessage>)network.Manager.AlertMessageList[1]).ModelElementID);
        }
    }
}
