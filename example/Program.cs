/*
 * Builds a three-node, two-pipe network twice, as model elements and as engine nodes and links,
 * with matching labels. It then adds stored pipe results, SCADA alarm limits and four alert
 * definitions, and drives an AlertManager through them. Open is called with true and then with
 * false. Next, each of two time steps loads node pressures and link velocities into the engine and
 * is checked. Last, the stored results are checked, each step's messages are printed and saved to
 * the named file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.Alerts;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.User.Exceptions;

namespace Syrofen.Calculations.Pressure.Alerts.Example
{
    /// <summary>
    /// Plays the calculation's part: builds a small network, runs the alerts over two time steps and saves them.
    /// </summary>
    public static class Program
    {
        // Domain element type IDs of the example's elements.
        private const int Junction = 55;
        private const int Tank = 52;
        private const int Pipe = 69;
        private const int SelectionSet = 30;

        public static void Main(string[] args)
        {
            string fileName = args.Length > 0 ? args[0] : "alerts.hsm";
            InMemoryModel model = new InMemoryModel();
            EngineAdapter engine = new EngineAdapter();
            model.ActiveScenario = 1;
            model.SetCalculationOption("EpaNetEngine", "CalculationType", CalculationType.ExtendedPeriod);

            // J-101 -- P-201 -- J-102 -- P-202 -- T-103
            foreach (int id in new int[] { 101, 102, 103 })
            {
                // Nodes get engine indices 1, 2 and 3 in this order; only 103 is typed as a Tank,
                // not as the Junction type that the pressure field and definitions 501 and 504
                // name.
                model.AddElement(id, id == 103 ? Tank : Junction, ModelingElementType.ModelingElement);
                engine.AddNode(id.ToString());
            }
            model.AddElement(201, Pipe, ModelingElementType.ModelingElement);
            model.AddElement(202, Pipe, ModelingElementType.ModelingElement);
            // Links come after the nodes because AddLink looks up its end nodes by label; an
            // unknown label would store end index 0.
            engine.AddLink("201", "101", "102");
            engine.AddLink("202", "102", "103");
            model.AddElement(301, SelectionSet, ModelingElementType.SelectionSet);
            model.AddSelectionSetMembers(301, 201);

            // Result fields; the pipe ones hold the stored results of both time steps.
            model.AddResultField(new ModelResultField("IdahoPressureNodeResults_NodePressure", "IdahoPressureNodeResults",
                Junction, -54, UnitConversionManager.UnitIndex.PSI, "Pressure"));
            ModelResultField velocity = new ModelResultField("IdahoPipeResults_PipeVelocity", "IdahoPipeResults",
                Pipe, -60, UnitConversionManager.UnitIndex.VelocityFeetPerSecond, "Velocity");
            ModelResultField flowAbsolute = new ModelResultField("IdahoPipeResults_PipeFlowAbsolute", "IdahoPipeResults",
                Pipe, 0, UnitConversionManager.UnitIndex.GPM, "Flow");
            model.AddResultField(velocity);
            model.AddResultField(flowAbsolute);
            // P-201 moves at 5.5 then 2.0 and carries 600 then 300; P-202 carries 100 then 700.
            velocity.SetValue(201, 1, 0, 5.5);
            velocity.SetValue(201, 1, 1, 2.0);
            flowAbsolute.SetValue(201, 1, 0, 600);
            flowAbsolute.SetValue(201, 1, 1, 300);
            flowAbsolute.SetValue(202, 1, 0, 100);
            flowAbsolute.SetValue(202, 1, 1, 700);

            // SCADA alarms: all four thresholds on J-101's pressure (engine), a high one on P-201's velocity (stored).
            model.AddScadaElement(401, 101, -54, ActiveAlarmsEnum.AllAlarmsActive, UnitConversionManager.UnitIndex.PSI);
            // Limits rise from low-low 20 through 30 and 80 to high-high 100; J-101's engine
            // pressures below, 15 then 85, fall under low-low and then between high and high-high.
            model.SetValue(401, "Scada_AlarmLowLow", 20.0);
            model.SetValue(401, "Scada_AlarmLow", 30.0);
            model.SetValue(401, "Scada_AlarmHigh", 80.0);
            model.SetValue(401, "Scada_AlarmHighHigh", 100.0);
            model.AddScadaElement(402, 201, -60, ActiveAlarmsEnum.HighAlarmActive,
                UnitConversionManager.UnitIndex.VelocityFeetPerSecond);
            // P-201's velocity of 5.5 at the first step exceeds this 5.0 limit; 2.0 at the second
            // does not.
            model.SetValue(402, "Scada_AlarmHigh", 5.0);

            // Alerts: the criterion field is "operator, field name, operator, result table".
            model.AddAlertMessage(501, Junction, 0, ComparisonOperator.LessThan,
                "<,IdahoPressureNodeResults_NodePressure,==,IdahoPressureNodeResults", 25, NotificationLevel.Alert);
            // Only this definition passes a selection set, 301, whose sole member is P-201; the
            // others pass 0.
            model.AddAlertMessage(502, Pipe, 301, ComparisonOperator.GreaterThan,
                ">,IdahoPipeResults_PipeVelocity,==,IdahoPipeResults", 4, NotificationLevel.Alarm);
            // Against 500 with >=, P-201's 600 at the first step and P-202's 700 at the second
            // meet the criterion, while 100 and 300 do not.
            model.AddAlertMessage(503, Pipe, 0, ComparisonOperator.GreaterThanOrEqualTo,
                ">=,IdahoPipeResults_PipeFlowAbsolute,==,IdahoPipeResults", 500, NotificationLevel.Alert);
            model.AddAlertMessage(504, Junction, 0, ComparisonOperator.NotSet,
                "<,IdahoPressureNodeResults_NodePressure,==,IdahoPressureNodeResults", 0, NotificationLevel.Alert);

            AlertManager alertManager = new AlertManager(model);
            ConsoleFeedback feedback = new ConsoleFeedback();
            // Only EngineFatalErrorException is caught: its notifications are printed and Main
            // goes on, while any other exception ends it.
            try
            {
                alertManager.Open(model, feedback, engine, fileName, true);
            }
            catch (EngineFatalErrorException e)
            {
                foreach (IUserNotification warning in e.UserNotifications)
                {
                    Console.WriteLine("Validation {0}: message {1}, element {2}", warning.Level, warning.MessageId, warning.ElementId);
                }
            }
            // Runs whether or not the first call threw, and nothing catches what it throws.
            alertManager.Open(model, feedback, engine, fileName, false);

            // The engine's results of two time steps: J-101 low, then high; P-201 fast, then slow.
            float[][] pressures = new float[][] { new float[] { 15, 50, 10 }, new float[] { 85, 20, 12 } };
            float[][] velocities = new float[][] { new float[] { 5.5f, 6 }, new float[] { 2, 1 } };
            // The engine keeps one result set per node and link, so each step must be set and
            // checked before the next overwrites it.
            for (int step = 0; step < 2; step++)
            {
                for (int i = 0; i < 3; i++)
                {
                    // Total head is pressure plus 100, so 15 gives 115; demand and tank values
                    // stay 0.
                    engine.SetNodeResults((101 + i).ToString(), pressures[step][i], 100 + pressures[step][i], 0, 0, 0);
                }
                engine.SetLinkResults("201", 0, velocities[step][0], 0, 0);
                engine.SetLinkResults("202", 0, velocities[step][1], 0, 0);
                alertManager.CheckForHydraulicAlerts(step);
            }

            alertManager.CheckForHydraulicResultsAlerts(0, new List<int> { 0, 3600 });

            for (int step = 0; step < 2; step++)
            {
                // Entries are enumerated as plain IEnumerable, so each item is cast to
                // AlertMessage and any other type throws InvalidCastException.
                foreach (AlertMessage message in (IEnumerable)alertManager.AlertMessageList[step])
                {
                    Console.WriteLine("Step {0}: element {1} {2} = {3}, threshold {4}: {5} ({6})", message.TimeStepIndex,
                        message.ModelElementID, message.TargetResultName, message.TargetValue, message.ThresholdValue,
                        message.MessageKey, message.MessageLevel);
                }
            }

            alertManager.SaveAlertMessages(2);
            // FileInfo.Length throws FileNotFoundException if no file exists at fileName.
            Console.WriteLine("Wrote {0}: {1} bytes", fileName, new FileInfo(fileName).Length);
        }

        /// <summary>
        /// Prints the progress of checking the stored results; never cancels.
        /// </summary>
        private class ConsoleFeedback : IEngineLoadFeedback
        {
            public void OnEngineLoadProgress(int percent)
            {
                // Pads the percent to three characters, so 5 prints as "  5% " on the same line as
                // later progress.
                Console.Write("{0,3}% ", percent);
            }

            public bool OnEngineLoadStepStarted(string description)
            {
                Console.WriteLine(description);
                return false;
            }
        }
    }
}
