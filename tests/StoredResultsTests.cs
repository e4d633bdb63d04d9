/*
 * Exercises CheckForHydraulicResultsAlerts, which walks a list of step times, checks the model's
 * stored field values at each step and keeps AlertMessage lists by step index in
 * Manager.AlertMessageList. The tests cover SCADA alarms and alert criteria on fields the live
 * Check does not see, the progress and step text sent to the feedback object, and cancellation
 * when the feedback answers true.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.User.Exceptions;
using Xunit;

namespace Syrofen.Calculations.Pressure.Alerts.Tests
{
    /// <summary>
    /// Job 3: checking the model's stored results of every time step.
    /// </summary>
    public class StoredResultsTests
    {
        [Fact]
        public void AlarmAndAlertOnFieldsTheEngineDoesNotMapReportFromStoredValues()
        {
            using AlertNetwork network = new AlertNetwork();
            // SCADA element 402 watches pipe 201's velocity with its high alarm active, and the
            // threshold of 5.0 is set on the next line.
            network.Model.AddScadaElement(402, 201, -60, ActiveAlarmsEnum.HighAlarmActive,
                UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
            network.Model.SetValue(402, "Scada_AlarmHigh", 5.0);
            network.Alert(503, ComparisonOperator.GreaterThanOrEqualTo, 500, "IdahoPipeResults_PipeFlowAbsolute", AlertNetwork.Pipe);
            // Velocity 5.5 at step 0 exceeds 5.0 and raises the alarm, while 2 at step 1 does not.
            network.Velocity.SetValue(201, 1, 0, 5.5);
            network.Velocity.SetValue(201, 1, 1, 2);
            // Flow 600 at step 0 meets the 500 criterion, 300 at step 1 does not, and pipe 202
            // reaches 700 at step 1.
            network.FlowAbsolute.SetValue(201, 1, 0, 600);
            network.FlowAbsolute.SetValue(201, 1, 1, 300);
            network.FlowAbsolute.SetValue(202, 1, 1, 700);
            network.FlowAbsolute.SetValue(202, 2, 0, 900);
            network.Open();

            // The live check maps none of these fields, so every message below comes from stored
            // values.
            Assert.Empty(network.Check(0, 50));
            // Two times give step indexes 0 and 1.
            network.Manager.CheckForHydraulicResultsAlerts(0, new List<int> { 0, 3600 });

            var step0 = (List<AlertMessage>)network.Manager.AlertMessageList[0];
            var step1 = (List<AlertMessage>)network.Manager.AlertMessageList[1];
            Assert.Equal(2, step0.Count);
            Assert.Equal((MessageKeys.Key67505ModelElementHighAlarmThreshold, 201, 5.5f, "IdahoPipeResults_PipeVelocity"),
                (step0[0].MessageKey, step0[0].ModelElementID, step0[0].TargetValue, step0[0].TargetResultName));
            Assert.Equal((503, 201, 600f), (step0[1].AlertID, step0[1].ModelElementID, step0[1].TargetValue));
            AlertMessage alert = Assert.Single(step1);
            Assert.Equal((202, 700f, 1), (alert.ModelElementID, alert.TargetValue, alert.TimeStepIndex));
            // The criterion has no unit of its own: the field's unit and formatter are taken.
            Assert.Equal((Unit.GPM, "flow"), (alert.StorageUnit, alert.StandardFormatterName));
        }

        [Fact]
        public void FeedbackReceivesProgressAndTheTimeOfEachStep()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Open();

            // Four steps give progress of (i+1)*100/4. Each label adds the 5 passed in to the
            // step's time, so 90000+5 seconds reads 25:00:05, with hours not wrapped at 24.
            network.Manager.CheckForHydraulicResultsAlerts(5, new List<int> { 0, 1800, 3600, 90000 });

            Assert.Equal(new[] { 25, 50, 75, 100 }, network.Feedback.Progress);
            Assert.Equal("Parsing hydraulic results for alerts (Time: 0:00:05)", network.Feedback.Steps[0]);
            Assert.Equal("Parsing hydraulic results for alerts (Time: 25:00:05)", network.Feedback.Steps[3]);
        }

        [Fact]
        public void AnsweringCancelThrowsEngineCancelException()
        {
            using AlertNetwork network = new AlertNetwork();
            network.Open();
            // Every step-start call now answers true.
            network.Feedback.Cancel = true;

            EngineCancelException e = Assert.Throws<EngineCancelException>(
                () => network.Manager.CheckForHydraulicResultsAlerts(0, new List<int> { 0, 3600 }));

            Assert.Equal("Calculation canceled by user.", e.Message);
            // The exception follows the first step announcement, before any other step starts.
            Assert.Single(network.Feedback.Steps);
        }
    }
}
