using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Calculations.Pressure;
namespace Syrofen.Calculations.Pressure.Alerts
{
    /// <summary>
    /// Class that defines values that an Alarm for a single element must define, whether we're talking
    /// real-time create a realtime Alarm for a SCADA element, or design-time create an Alarm for a SCADA element.
    /// </summary>
    public class SingleElementAlarmDefinition
    {
        /// <summary>
        /// The engine path reads its value here by ModelElementIndex; the result-field path reads
        /// by ModelElementId instead.
        /// </summary>
        private IEngineResultsProvider m_resultsProvider;

        private int m_modelElementIndex;
        private int m_modelElementId;
        private int m_modelElementTypeID;
        private int m_SCADAElementID;
        private int m_targetAttribute;

        /// <summary>
        /// A NaN threshold switches that level off, because CheckForAlert skips any threshold that
        /// is NaN.
        /// </summary>
        private double m_lowValue;
        private double m_lowLowValue;
        private double m_highValue;
        private double m_highHighValue;

        // Accuracy for results comparison.
        private double m_accuracy = 1.0E-3;

        private TargetResult m_targetResult;
        private IResultField m_targetResultField;

        private Unit m_resultUnit;
        private string m_resultFormatterName;

        private IDomainDataSet m_domainDataSet;

        /// <summary>
        /// Creates the alarm definition for a single model element.
        /// </summary>
        /// <param name="resultsProvider"></param>
        /// <param name="domainDataSet"></param>
        /// <param name="scadaElementID"></param>
        /// <param name="targetAttribute"></param>
        /// <param name="modelElementID"></param>
        /// <param name="modelElementTypeID"></param>
        /// <param name="modelElementIndex"></param>
        /// <param name="lowValue"></param>
        /// <param name="lowLowValue"></param>
        /// <param name="highValue"></param>
        /// <param name="highHighValue"></param>
        /// <param name="targetResult"></param>
        /// <param name="resultUnit"></param>
        /// <param name="resultFormatterName"></param>
        /// <param name="targetResultField"></param>
        public SingleElementAlarmDefinition(IEngineResultsProvider resultsProvider, IDomainDataSet domainDataSet,
            int scadaElementID, int targetAttribute, int modelElementID, int modelElementTypeID, int modelElementIndex,
            double lowValue, double lowLowValue, double highValue, double highHighValue, TargetResult targetResult,
            Unit resultUnit, string resultFormatterName, IResultField targetResultField)
        {
            // targetResultField must not be null, must be an IDomainField and must have an
            // IResultFieldType as its FieldType. Otherwise GetTargetResultFormatter throws at the
            // end of this constructor, and CreateAlertMessage later reads the field's Name.
            m_resultsProvider = resultsProvider;
            m_domainDataSet = domainDataSet;
            m_SCADAElementID = scadaElementID;
            m_modelElementId = modelElementID;
            m_modelElementTypeID = modelElementTypeID;          
            m_targetAttribute = targetAttribute;
            m_modelElementIndex = modelElementIndex;
            m_lowValue = lowValue;
            m_lowLowValue = lowLowValue;
            m_highValue = highValue;
            m_highHighValue = highHighValue;
            m_targetResult = targetResult;
            m_resultUnit = resultUnit;            
            // The resultFormatterName argument is stored here but then replaced by the field
            // type's formatter name below.
            m_resultFormatterName = resultFormatterName;            
            m_targetResultField = targetResultField;

            // The formatter is taken from the type of the target result field.
            m_resultFormatterName = GetTargetResultFormatter();
        }

        /// <summary>
        /// Given a SCADAElement and a DomainDataset, return the Field that represents the calculated
        /// Target Value of the SCADAElement.
        /// </summary>
        /// <param name="domainDataSet"></param>
        /// <param name="scadaElementID"></param>
        /// <returns></returns>
        public static IResultField GetTargetResultField(IDomainDataSet domainDataSet, int scadaElementID)
        {
            int scadaElementTypeID = (int)DomainElementType.Scada;
            IFieldManager targetFieldMgr = ((IModelingElementManager)domainDataSet.DomainElementManager
                (scadaElementTypeID)).DomainDataSet.FieldManager;
            string groupName = "EpaNetEngine";
            string tableName = "ScadaElementData";
            string fieldName = "ScadaElementData_TargetElementValue";

            // GetTargetField needs this by ref; the index it writes back is not used here.
            int TargetIDFieldIndex = 0;
            ScadaElementTargetElementValueField field =
                (ScadaElementTargetElementValueField)targetFieldMgr.ResultField(fieldName, groupName, tableName);
            // A null target field casts to null, so the caller gets null. A field of any other
            // type makes this cast throw.
            IResultTimeVariantField targetField = (IResultTimeVariantField)field.GetTargetField
                        (scadaElementID, domainDataSet.ScenarioManager.ActiveScenarioID, ref TargetIDFieldIndex);
            return targetField;
        }
       
        /// <summary>
        /// Check SCADA Element Target values against Engine calculations for the SCADA Element at
        /// the Engine element index.
        /// </summary>        
        /// <param name="timeStepIndex"></param>
        /// <returns></returns>
        public AlertMessage CheckForEngineAlarm(int timeStepIndex)
        {
            // CheckForEngineAlarm and CheckForAlarm split the work on TargetResult. The engine
            // check runs only when a TargetResult is set, and the result-field check runs only
            // when it is NULL. For any one definition, at most one of them can raise an alert.
            if (this.TargetResult == TargetResult.NULL)
            {
                return null;
            }

            // get an engine value for the given model element index
            double value = ResultsProvider.GetEngineResultValue(this.TargetResult, this.ModelElementIndex);
            return CheckForAlert(timeStepIndex, value);            
        }

        /// <summary>
        /// Check SCADA Element Target values against calculated results for the SCADA Element.
        /// </summary>
        /// <param name="scenarioID"></param>
        /// <param name="timeStepIndex"></param>
        /// <returns></returns>
        public AlertMessage CheckForAlarm(int scenarioID, int timeStepIndex)
        {           
            AlertMessage alert = null;
            if (this.TargetResult != TargetResult.NULL)
            {
                return alert;
            }

            // With no target result field, or one that is not time-variant, there is nothing to
            // compare and the result is null.
            if (this.TargetResultField != null && this.TargetResultField is IResultTimeVariantField)
            {
                // The result field is keyed by the model element ID and the scenario that is
                // passed in, not by the engine index.
                object value = ((IResultTimeVariantField)this.TargetResultField).GetValue(this.ModelElementId, scenarioID, timeStepIndex);
                // if this value is not a number, there are no results 
                // to check for this element.
                if (Double.IsNaN(Convert.ToDouble(value)))
                {
                    return alert;
                }

                double result = Convert.ToDouble(value);
                return CheckForAlert(timeStepIndex, result);
            }
            return alert;
        }

        /// <summary>
        /// Get the numeric formatter name of the target result field's type.
        /// </summary>
        /// <returns></returns>
        private string GetTargetResultFormatter()
        {
            IResultFieldType rFieldType = (IResultFieldType)((IDomainField)this.m_targetResultField).FieldType;
            return rFieldType.NumericFormatterName;          
        }

        /// <summary>
        /// Check the given result value against the Alerts in this AlarmDefinition.  Generate an AlertMessage if
        /// the value is outside of a threshold value.
        /// </summary>
        /// <param name="timeStepIndex"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private AlertMessage CheckForAlert(int timeStepIndex, double value)
        {
            // The checks run from most to least severe: low-low before low and high-high before
            // high. If the low and high bands overlap, the low checks win. At most one message is
            // produced per call.
            AlertMessage alert = null;

            // The low side fires only when the value is at least Accuracy below the threshold.
            // With LowLowValue 20, a value of 19.9 alarms and 19.9995 does not.
            if (!Double.IsNaN(this.LowLowValue) && this.Accuracy <= (this.LowLowValue - value))
            {
                alert = CreateAlertMessage(NotificationLevel.Alarm, MessageKeys.Key67503ModelElementLowLowAlarmThreshold,
                    (float)value, (float)this.LowLowValue, timeStepIndex);
            }
            else if (!Double.IsNaN(this.LowValue) && this.Accuracy <= (this.LowValue - value))
            {
                alert = CreateAlertMessage(NotificationLevel.Alert, MessageKeys.Key67504ModelElementLowAlarmThreshold,
                    (float)value, (float)this.LowValue, timeStepIndex);
            }
            else if (!Double.IsNaN(this.HighHighValue) && (value - this.HighHighValue) >= -this.Accuracy)
            {
                alert = CreateAlertMessage(NotificationLevel.Alarm, MessageKeys.Key67506ModelElementHighHighAlarmThreshold,
                    (float)value, (float)this.HighHighValue, timeStepIndex);
            }
            else if (!Double.IsNaN(this.HighValue) && (value - this.HighValue) >= -this.Accuracy)
            {
                alert = CreateAlertMessage(NotificationLevel.Alert, MessageKeys.Key67505ModelElementHighAlarmThreshold,
                    (float)value, (float)this.HighValue, timeStepIndex);
            }

            // The constructor of AlertMessage does not take the element's ID and type, so they are
            // filled in here, only when an alert was raised.
            if (alert != null)
            {
                alert.ModelElementID = this.ModelElementId;
                alert.ModelElementTypeID = this.ModelElementTypeId;
            }           
            return alert;
        }

        /// <summary>
        /// Write an AlertMessage.
        /// </summary>
        /// <param name="messageLevel"></param>
        /// <param name="messageKey"></param>
        /// <param name="resultValue"></param>
        /// <param name="thresholdValue"></param>
        /// <param name="timeStepIndex"></param>
        /// <returns></returns>
        private AlertMessage CreateAlertMessage(NotificationLevel messageLevel, MessageKeys messageKey,
            float resultValue, float thresholdValue, int timeStepIndex)
        {
            // The result and threshold arrive already narrowed to float by CheckForAlert. The
            // field name, unit and formatter come from this definition, so every message from one
            // definition names the same field.
            return new AlertMessage(messageLevel, messageKey, "AlarmMessageHandlingError",
                                      resultValue, thresholdValue, TargetResultField.Name, ResultUnit,
                                      ResultFormatterName, timeStepIndex);
        }

        #region Properties

        private IEngineResultsProvider ResultsProvider
        {
            get { return m_resultsProvider; }
        }
        
        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private IResultField TargetResultField
        {
            get { return m_targetResultField; }
        }

        private TargetResult TargetResult
        {
            get { return m_targetResult; }
        }

        private int ModelElementIndex
        {
            get { return m_modelElementIndex; }
        }

        private int ModelElementId
        {
            get { return m_modelElementId; }
        }

        private int ModelElementTypeId
        {
            get { return m_modelElementTypeID; }
        }

        private int SCADAElementID
        {
            get { return m_SCADAElementID; }
        }

        private int TargetAttribute
        {
            get { return m_targetAttribute; }
        }       
        
        private Unit ResultUnit
        {
            get { return m_resultUnit; }
        }

        private string ResultFormatterName
        {
            get { return m_resultFormatterName; }
        }

        private double LowValue
        {
            get { return m_lowValue; }
        }

        private double LowLowValue
        {
            get { return m_lowLowValue; }
        }

        private double HighValue
        {
            get { return m_highValue; }
        }

        private double HighHighValue
        {
            get { return m_highHighValue; }
        }

        private double Accuracy
        {
            get { return m_accuracy; }
        }
        #endregion
    }
}
