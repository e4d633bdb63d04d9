using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections;


namespace Syrofen.Calculations.Pressure.Alerts
{
    /// <summary>
    /// A criterion for creating alert notifications.  For example:  pressure LESS THAN 30  or velocity GREATER THAN 10 
    /// </summary>
    public class AlertDefinition
    {
        int m_alertID;
        IEngineResultsProvider m_resultsProvider;
        IDomainDataSet m_domainDataSet;
        int[] m_elementIndices;
        HmIDCollection m_elementIDs; 
        int              m_modelElementTypeID;
        double           m_criterionValue;
        string           m_resultFieldName;
        string           m_resultDataSetName;
        TargetResult     m_targetResult;
        IResultField     m_targetResultField;
        Unit             m_criterionUnit;
        string           m_formatterName;
        NotificationLevel m_messageLevel;
        /// <summary>
        /// Accuracy has no setter, so every instance compares with this fixed tolerance.
        /// </summary>
        private float m_accuracy = 0.001F;                        // define a value which accounts for discretization errors in floating point comparisons.
        ComparisonOperator m_comparisonOperator;

        /// <summary>
        /// Constructor which uses a collection of element indices to specify a set of elements.  
        /// </summary>
        public AlertDefinition(IEngineResultsProvider resultsProvider, IDomainDataSet domaintDataSet, int alertID, string resultDataSetName, int modelElementTypeID, int[] elementIndices, string resultFieldName, double criterionValue, TargetResult targetResult, Unit criterionUnit, string formatterName, ComparisonOperator comparisonOperator, NotificationLevel messageLevel)
        : this(resultsProvider, domaintDataSet, alertID, resultDataSetName, modelElementTypeID, resultFieldName, criterionValue, targetResult, criterionUnit, formatterName, comparisonOperator, messageLevel)
        {
            // This instance can only be evaluated through CheckForEngineAlerts. CheckForAlerts
            // returns nothing because the element IDs are null.
            m_elementIndices = elementIndices;
            m_elementIDs = null;
        }

        /// <summary>
        /// Constructor which uses a collection of element IDs. This instance can only be evaluated
        /// through CheckForAlerts against domain results.
        /// </summary>
        public AlertDefinition(IEngineResultsProvider resultsProvider, IDomainDataSet domaintDataSet, int alertID, string resultDataSetName, int modelElementTypeID, HmIDCollection alertElementIds, string resultFieldName, double criterionValue, TargetResult targetResult, Unit criterionUnit, string formatterName, ComparisonOperator comparisonOperator, NotificationLevel messageLevel)
            : this(resultsProvider, domaintDataSet, alertID, resultDataSetName, modelElementTypeID, resultFieldName, criterionValue, targetResult, criterionUnit, formatterName, comparisonOperator, messageLevel)
        {
            // With no indices, CheckForEngineAlerts always returns an empty array for this
            // instance.
            m_elementIndices = null;
            m_elementIDs = alertElementIds;
        }

        /// <summary>
        ///  Constructor which uses the domain manager to identify all conditions which meet an alert's criteria
        /// </summary>
        public AlertDefinition(IEngineResultsProvider resultsProvider, IDomainDataSet domaintDataSet, int alertID, string resultDataSetName, int modelElementTypeID, string resultFieldName, double criterionValue, TargetResult targetResult, Unit criterionUnit, string formatterName, ComparisonOperator comparisonOperator, NotificationLevel messageLevel)
        {
            m_resultsProvider = resultsProvider;
            m_domainDataSet = domaintDataSet;
            m_alertID = alertID;
            m_resultDataSetName = resultDataSetName;
            m_modelElementTypeID = modelElementTypeID;
            m_comparisonOperator = comparisonOperator;
            m_criterionValue = criterionValue;
            m_targetResult = targetResult;
            m_resultFieldName = resultFieldName;
            m_criterionUnit = criterionUnit;
            m_formatterName = formatterName;
            m_messageLevel = messageLevel;
            // GetTargetResultField reads DomainDataSet, ModelElementTypeId, ResultFieldName and
            // ResultDataSetName, so this call must stay after those fields are assigned. It runs
            // before the chaining constructors set the index or ID collections.
            m_targetResultField = GetTargetResultField();
        }

        /// <summary>
        /// Evaluates the results of the current solution engine to determine:
        /// 1. Active modeling elements which do/don't meet the criterion of this instance of the AlertDefinition class.
        /// 2. The nature of the error to provide an appropriate Alert Message.
        /// </summary>
        /// <returns>An array of AlertMessages.  One alert message is created for every modeling element which meets the alert criterion.</returns>
        public AlertMessage[] CheckForEngineAlerts(int timeStepIndex)
        {
            // Only instances built with element indices and a TargetResult other than None are
            // checked here. Instances built with element IDs always return an empty array.
            if (TargetResult == TargetResult.None || m_elementIndices == null)
            {
                return new AlertMessage[] { };
            }

            //get results from engine for elements of interest.
            float[] resultValues = ResultsProvider.GetEngineResultValues(TargetResult, m_elementIndices);

            return GetAlertMessages(timeStepIndex, m_elementIndices, resultValues).ToArray();

        }

        /// <summary>
        /// Evaluates the results in the domain model to determine:
        /// 1. Active modeling elements which do/don't meet the criterion of this instance of the AlertDefinition class.
        /// 2. The nature of the error to provide an appropriate Alert Message.
        /// </summary>
        /// <returns>A list of AlertMessages.  One alert message is created for every modeling element which meets the alert criterion.</returns>
        public List<AlertMessage> CheckForAlerts(int scenarioID, int currentTimeStepIndex)
        {
            // The capacity is only an initial size. The list grows with the number of matching
            // elements.
            List<AlertMessage> alertMessages = new List<AlertMessage>(10);              // create a list of alert messages.

            //If target result is from the Solution engine, or has no element specific settings
            //  return empty list
            if (TargetResult != TargetResult.None || ElementIDs == null)
            {
                return alertMessages;
            }

            // Result fields that are not time-variant produce no alerts.
            if( TargetResultField != null && TargetResultField is IResultTimeVariantField )
            {                 
                //Assume that there can be many monitored elements, so start with time-variant results
                IDictionaryEnumerator dict = ((IResultTimeVariantField)TargetResultField).GetValuesForElementIDs(
                    ElementIDs, scenarioID, currentTimeStepIndex ).GetEnumerator();
                while( dict.MoveNext() ) 
                {
                    //Do Alert Check for result value at a single timestep
                    if( !double.IsNaN( Convert.ToDouble( dict.Value ) ) )
                    {
                        float resultValue = Convert.ToSingle( dict.Value );
                        if ( CompareResultValue(resultValue) )
                        {
                            //Override units with units and formatter used by domain on first alert
                            if (CriterionUnit == Unit.None)
                            {
                                // Assumes the target field also implements IUnitizedField and
                                // IDomainField. Otherwise these casts throw.
                                m_criterionUnit = UnitConversionManager.Current.UnitAt(
                                        ((IUnitizedField)TargetResultField).StorageUnitIndex);
                                IResultFieldType rft = 
                                        (IResultFieldType)((IDomainField)TargetResultField).FieldType;
                                m_formatterName = rft.NumericFormatterName;
                            }
                          
                            AlertMessage alertMessage = CreateAlertMessage(GetAlertMessageKey(), GetAlertMessageSummaryKey(), 
                                    (int)dict.Key, ModelElementTypeId, resultValue, CriterionValue, CriterionUnit, 
                                    FormatterName, currentTimeStepIndex);
                            alertMessages.Add(alertMessage);
                        }
                    }
                      
                }
          
                // An empty field result or no matches gives an empty list, never null.
                return alertMessages;
            }

            return alertMessages;
        }

        IResultField GetTargetResultField()
        {
            // The field manager comes from the data set owning the element manager for this
            // element type, not directly from the data set passed in.
            IFieldManager fieldManager = DomainDataSet.DomainElementManager(ModelElementTypeId).DomainDataSet.FieldManager;
            // Result fields are always looked up under this data set category, whatever the
            // element type.
            string dataSetCategoryID = "EpaNetEngine";
            return (IResultField)fieldManager.ResultField(ResultFieldName, dataSetCategoryID, ResultDataSetName);
        }

        #region Alert Criteria Evaluation
        //---------------------------------------------------------------------------
        //                          Alert Criteria Evaluation
        //---------------------------------------------------------------------------


        /// <summary>
        /// Returns true if the result value satisfies this instance of the AlertDefinition class.
        /// </summary>
        private bool CompareResultValue(float resultValue)
        {
            // The criterion is narrowed to float before subtracting. Every comparison then uses an
            // absolute band of Accuracy around it, with no unit conversion here.
            float dif = resultValue - (float)CriterionValue;                // calculate the difference between the alert criterion and the result value.
            // With criterion 30 and Accuracy 0.001: EqualTo matches 29.999 to 30.001, GreaterThan
            // needs more than 30.001, GreaterThanOrEqualTo accepts 29.999 and up, LessThan needs
            // less than 29.999. A result inside the band counts as equal, never as strictly
            // greater or less.
            switch (CriterionComparisonOperator)                            // compare result value to Alert Criterion.
            {
                case ComparisonOperator.EqualTo:
                    if (Math.Abs(dif) <= Accuracy) { return true; }
                    return false;
                case ComparisonOperator.NotEqualTo:
                    if (Math.Abs(dif) > Accuracy) { return true; }
                    return false;
                case ComparisonOperator.GreaterThan:
                    if (dif > Accuracy) { return true; }
                    return false;
                case ComparisonOperator.GreaterThanOrEqualTo:
                    if (dif >= -Accuracy) { return true; }
                    return false;
                case ComparisonOperator.LessThan:
                    if (dif < -Accuracy) { return true; }
                    return false;
                case ComparisonOperator.LessThanOrEqualTo:
                    if (dif <= Accuracy) { return true; }
                    return false;
                // A new ComparisonOperator value must be added here and in both message key
                // switches, or evaluation throws.
                default:
                    throw new ExecutionEngineException("Unsupported ComparisonOperator");
            }
        }

        /// <summary>
        /// Returns the subject of message which describes the category of alert (ie. pressure too high).
        /// </summary>
        private MessageKeys GetAlertMessageSummaryKey()
        {
            switch (CriterionComparisonOperator)
            {
                case ComparisonOperator.EqualTo:
                    return (MessageKeys)MessageKeys.PressurePipeAlert_Equal;
                case ComparisonOperator.NotEqualTo:
                    return (MessageKeys)MessageKeys.PressurePipeAlert_NotEqual;
                case ComparisonOperator.GreaterThan:
                    return (MessageKeys)MessageKeys.PressurePipeAlert_GreaterThan;
                case ComparisonOperator.GreaterThanOrEqualTo:
                    return (MessageKeys)MessageKeys.PressurePipeAlert_GreaterThanOrEqualTo;
                case ComparisonOperator.LessThan:
                    return (MessageKeys)MessageKeys.PressurePipeAlert_LessThan;
                case ComparisonOperator.LessThanOrEqualTo:
                    return (MessageKeys)MessageKeys.PressurePipeAlert_LessThanOrEqualTo;
                default:
                    throw new ExecutionEngineException("Unsupported ComparisonOperator");
            }
        }

        /// <summary>
        /// Returns the message which should be sent to the user.
        /// </summary>
        private MessageKeys GetAlertMessageKey()
        {
            switch (CriterionComparisonOperator)
            {
                case ComparisonOperator.EqualTo:
                    return (MessageKeys)MessageKeys.PipeAlertInfo_EqualTo;
                case ComparisonOperator.NotEqualTo:
                    return (MessageKeys)MessageKeys.PipeAlertInfo_NotEqualTo;
                case ComparisonOperator.GreaterThan:
                    return (MessageKeys)MessageKeys.PipeAlertInfo_GreaterThan;
                case ComparisonOperator.GreaterThanOrEqualTo:
                    return (MessageKeys)MessageKeys.PipeAlertInfo_GreaterThanOrEqualTo;
                case ComparisonOperator.LessThan:
                    return (MessageKeys)MessageKeys.PipeAlertInfo_LessThan;
                case ComparisonOperator.LessThanOrEqualTo:
                    return (MessageKeys)MessageKeys.PipeAlertInfo_LessThanOrEqualTo;
                default:
                    throw new ExecutionEngineException("Unsupported ComparisonOperator");
            }

        }

        #endregion Alert Criteria Evaluation




        #region AlertMessage Creation

        //---------------------------------------------------------------------------
        //                              AlertMessage Creation
        //---------------------------------------------------------------------------

        /// <summary>
        /// Evaluate an array of result values for elements of interest at the specified time step.  Return an AlertMessage for any result value which meets the alert criterion.
        /// </summary>
        /// <returns>A list of AlertMessages.</returns>
        List<AlertMessage> GetAlertMessages(int timeStepIndex, int[] elementIndices, float[] resultValues)
        {
            List<AlertMessage> alertMessages = new List<AlertMessage>(5);                       // create a list of alert messages.
            // resultValues must not be longer than elementIndices, or the lookup of
            // elementIndices[i] goes out of range.
            for (int i = 0; i < resultValues.Length; i++)
            {
                if (CompareResultValue(resultValues[i]))                                 // if criterion is met, create an alert notification.
                {
                    // The engine index is turned back into an element ID only for elements that
                    // meet the criterion.
                    AlertMessage alertMessage = CreateAlertMessage(GetAlertMessageKey(), GetAlertMessageSummaryKey(), ResultsProvider.GetElementIDFromIndex(elementIndices[i], ModelElementTypeId), ModelElementTypeId, resultValues[i], CriterionValue, CriterionUnit, FormatterName, timeStepIndex);
                    alertMessages.Add(alertMessage);
                }
            }
            return alertMessages;
        }

        /// <summary>
        /// Creates an AlertMessage.
        /// </summary>
        /// <returns>A new AlertMessage object.</returns>
        private AlertMessage CreateAlertMessage(MessageKeys messageKey, MessageKeys summaryKey, int modelElementID, int modelElementType, double resultValue, double thresholdValue, Unit resultUnit, string resultFormatterName, int timeStepIndex)
        {
            // Result and threshold are narrowed to float for the message, so thresholds given as
            // double lose precision here.
            AlertMessage alertMessage = new AlertMessage(MessageLevel, messageKey, "AlertMessageHandlingError", (float)resultValue, (float)thresholdValue, ResultFieldName, resultUnit, resultFormatterName, timeStepIndex, AlertID, summaryKey);
            alertMessage.ModelElementID = modelElementID;
            alertMessage.ModelElementTypeID = modelElementType;
            return alertMessage;
        }

        #endregion AlertMessage Creation

        #region AlertCriterion Properties

        //---------------------------------------------------------------------------
        //                          Alert Criterion Properties
        //---------------------------------------------------------------------------

        // Alert Criterion Properties.
        private int AlertID { get { return m_alertID; } }
        private IEngineResultsProvider ResultsProvider { get { return m_resultsProvider; } }
        private IDomainDataSet DomainDataSet { get { return m_domainDataSet; } }

        private IResultField TargetResultField { get { return m_targetResultField; } }
        private TargetResult TargetResult { get { return m_targetResult; } }
        private int ModelElementTypeId { get { return m_modelElementTypeID; } }

        private HmIDCollection ElementIDs {get {return m_elementIDs;}}
                
        /// <summary>
        /// None marks a unit still to be taken from the result field on the first alert in
        /// CheckForAlerts.
        /// </summary>
        private Unit CriterionUnit { get { return m_criterionUnit; } }                                              // Alert Criterion Value will be specified in this unit which may differ from the result units.
        private double CriterionValue { get { return m_criterionValue; } }
        private string ResultFieldName { get { return m_resultFieldName; } }    // Alert definition needs to know which engine result value is associated with this criterion.  (press/grade/vel/etc.)
        private string ResultDataSetName { get { return m_resultDataSetName; } }
        private ComparisonOperator CriterionComparisonOperator { get { return m_comparisonOperator; } }           // Target result must be  =  <>  >  >=  <  <=  compared to Alert Criterion Value.
        private string FormatterName { get { return m_formatterName; } }

        // Message Level.
        private NotificationLevel MessageLevel { get { return m_messageLevel; } }


        //  The AlertDefinition will be used to identify modeling elements in modeling engine output.  Because of significant floating
        //  point comparisons with the difference between engine result values and values in the database, an acccuracy factor is needed.
        private float Accuracy { get { return m_accuracy; } }



        #endregion AlertCriterion Properties


    }   // class AlertDefinition
}   // namespace Syrofen.Calculations.Pressure.Alerts
