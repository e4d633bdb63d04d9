using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.Alerts;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.Alerts.Tests
{
    /// <summary>
    /// The caller's part in the tests: J-101 -- P-201 -- J-102 -- P-202 -- T-103 in the model and the engine,
    /// selection set 301 holding P-201, and the AlertManager opened over them.
    /// </summary>
    public sealed class AlertNetwork : IDisposable
    {
        /// <summary>
        /// Type IDs that elements, alert definitions and result fields are matched on.
        /// </summary>
        public const int Junction = 55;
        public const int Tank = 52;
        public const int Pipe = 69;

        public AlertNetwork()
        {
            // Stored results are read under this scenario, so values set under scenario 2 are
            // never checked.
            Model.ActiveScenario = 1;
            Model.SetCalculationOption("EpaNetEngine", "CalculationType", CalculationType.ExtendedPeriod);
            foreach (int id in new int[] { 101, 102, 103 })
            {
                // Only 103 is a tank. The engine knows nodes by their ID as a string, so model and
                // engine IDs must stay the same.
                Model.AddElement(id, id == 103 ? Tank : Junction, ModelingElementType.ModelingElement);
                Engine.AddNode(id.ToString());
            }
            Model.AddElement(201, Pipe, ModelingElementType.ModelingElement);
            Model.AddElement(202, Pipe, ModelingElementType.ModelingElement);
            // P-201 ends at J-102, which the link-end alarm relies on to read J-102's head.
            Engine.AddLink("201", "101", "102");
            Engine.AddLink("202", "102", "103");
            // Set 301 holds only P-201, so an alert over it must leave out P-202.
            Model.AddElement(301, 30, ModelingElementType.SelectionSet);
            Model.AddSelectionSetMembers(301, 201);
            // Pressure is registered for junctions only, under -54, the default target attribute
            // of Alarm.
            Model.AddResultField(new ModelResultField("IdahoPressureNodeResults_NodePressure", "IdahoPressureNodeResults",
                Junction, -54, UnitConversionManager.UnitIndex.PSI, "Pressure"));
            Model.AddResultField(Velocity);
            Model.AddResultField(FlowAbsolute);
        }

        public InMemoryModel Model { get; } = new InMemoryModel();

        public EngineAdapter Engine { get; } = new EngineAdapter();

        public RecordingFeedback Feedback { get; } = new RecordingFeedback();

        public AlertManager Manager { get; private set; }

        /// <summary>
        /// A fresh name per instance keeps tests from sharing a results file; Dispose deletes it.
        /// </summary>
        public string FileName { get; } = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hsm");

        /// <summary>Stored pipe velocities, for the SCADA target attribute -60 that the engine does not map.</summary>
        public ModelResultField Velocity { get; } = new ModelResultField("IdahoPipeResults_PipeVelocity", "IdahoPipeResults",
            Pipe, -60, UnitConversionManager.UnitIndex.VelocityFeetPerSecond, "Velocity");

        /// <summary>Stored pipe flows, under a name that the engine does not map.</summary>
        public ModelResultField FlowAbsolute { get; } = new ModelResultField("IdahoPipeResults_PipeFlowAbsolute",
            "IdahoPipeResults", Pipe, 0, UnitConversionManager.UnitIndex.GPM, "Flow");

        /// <summary>
        /// Adds SCADA element 401 with all four alarms (20, 30, 80, 100) on the target's attribute.
        /// </summary>
        public void Alarm(int targetElementId = 101, int targetAttribute = -54)
        {
            Model.AddScadaElement(401, targetElementId, targetAttribute, ActiveAlarmsEnum.AllAlarmsActive,
                UnitConversionManager.UnitIndex.PSI);
            // The thresholds must stay in the order 20 < 30 < 80 < 100; the boundary tests rely on
            // these values.
            Model.SetValue(401, "Scada_AlarmLowLow", 20.0);
            Model.SetValue(401, "Scada_AlarmLow", 30.0);
            Model.SetValue(401, "Scada_AlarmHigh", 80.0);
            Model.SetValue(401, "Scada_AlarmHighHigh", 100.0);
        }

        /// <summary>
        /// Adds an alert definition on a field of the table its name starts with.
        /// </summary>
        public void Alert(int id, ComparisonOperator comparisonOperator, double criterionValue,
            string fieldName = "IdahoPressureNodeResults_NodePressure", int elementTypeId = Junction, int selectionSetId = 0)
        {
            // For example "IdahoPressureNodeResults_NodePressure" gives
            // "<,IdahoPressureNodeResults_NodePressure,==,IdahoPressureNodeResults". An empty
            // field name gives an empty criterion, which raises the "field name not set" warning.
            string criterion = fieldName.Length == 0 ? "" : "<," + fieldName + ",==," + fieldName.Split('_')[0];
            Model.AddAlertMessage(id, elementTypeId, selectionSetId, comparisonOperator, criterion, criterionValue,
                NotificationLevel.Alert);
        }

        public AlertManager Open(bool validating = false)
        {
            // Each call replaces the manager, so earlier messages are not carried over.
            Manager = new AlertManager(Model);
            Manager.Open(Model, Feedback, Engine, FileName, validating);
            return Manager;
        }

        /// <summary>
        /// Sets the engine's pressures of the three nodes, their heads 100 above, and checks the time step.
        /// </summary>
        public List<AlertMessage> Check(int timeStepIndex, float pressure101, float pressure102 = 50, float pressure103 = 50)
        {
            // The default of 50 lies between the low and high alarms and above the criterion 25
            // used by the LessThan alerts, so J-102 and T-103 report nothing unless told to.
            float[] pressures = new float[] { pressure101, pressure102, pressure103 };
            for (int i = 0; i < 3; i++)
            {
                // A pressure of 10 gives a head of 110. The third value, demand, is left at zero.
                Engine.SetNodeResults((101 + i).ToString(), pressures[i], pressures[i] + 100, 0, 0, 0);
            }
            // Only the engine's current results are read here, not stored results.
            return Manager.CheckForHydraulicAlerts(timeStepIndex);
        }

        public BinaryReader ReadFile()
        {
            // The reader must be disposed before Dispose; declaring it after the network makes
            // that happen.
            return new BinaryReader(File.OpenRead(FileName));
        }

        public void Dispose()
        {
            // No file is written when there is nothing to save, and File.Delete does not throw for
            // a missing file.
            File.Delete(FileName);
        }
    }
}
