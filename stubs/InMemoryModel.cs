// Stand-in for the product's model database and domain layer, which the calculation hands in.
// The caller fills it with elements, their field values, selection sets, calculation options,
// the active scenario and result fields; every answer comes from what the caller put in.
using System.Collections.Generic;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain
{
    /// <summary>
    /// An in-memory model: the data set with its managers, and the engine input drawn from it.
    /// </summary>
    public class InMemoryModel : IDomainDataSet, IModelingElementManager, ISupportElementManager, IScenarioManager,
        IFieldManager, INumericalEngineInput, IAlternativeRecordDataReader
    {
        #region Filling the model
        public void AddElement(int id, int domainTypeId, ModelingElementType modelingElementType)
        {
            m_domainTypeIds[id] = domainTypeId;
            m_modelingElementTypes[id] = modelingElementType;
        }

        /// <summary>
        /// Sets the value of a field of an element.
        /// </summary>
        public void SetValue(int id, string fieldName, object value)
        {
            if (!m_fields.ContainsKey(fieldName))
            {
                m_fields.Add(fieldName, new ModelField());
            }
            m_fields[fieldName].SetValue(id, value);
        }

        /// <summary>
        /// Adds a SCADA element with an alarm on the target attribute of its target element.
        /// </summary>
        public void AddScadaElement(int id, int targetElementId, int targetAttribute, ActiveAlarmsEnum activeAlarms,
            UnitConversionManager.UnitIndex storageUnitIndex)
        {
            AddElement(id, (int)DomainElementType.Scada, ModelingElementType.ModelingElement);
            SetValue(id, "ActiveAlarms", activeAlarms);
            SetValue(id, "Scada_TargetElement", targetElementId);
            SetValue(id, "TargetAttribute", targetAttribute);
            SetValue(id, "Scada_TargetElementStorageUnit", storageUnitIndex);
        }

        /// <summary>
        /// Adds an enabled alert definition.
        /// </summary>
        /// <param name="criterionFieldName">"operator, field name, operator, result table"</param>
        public void AddAlertMessage(int id, int elementTypeId, int selectionSetId, ComparisonOperator comparisonOperator,
            string criterionFieldName, double criterionValue, NotificationLevel priority)
        {
            AddElement(id, (int)DomainElementType.AlertMessages, ModelingElementType.AlertMessage);
            SetValue(id, "AlertMessage_Enable", true);
            SetValue(id, "AlertMessage_ElementTypeID", elementTypeId);
            SetValue(id, "AlertMessage_IncludeSelectionSetID", selectionSetId);
            SetValue(id, "AlertTestCriterion", comparisonOperator);
            SetValue(id, "AlertMessage_FieldName", criterionFieldName);
            SetValue(id, "AlertMessage_CriterionValue", criterionValue);
            SetValue(id, "AlertPriority", (int)priority);
        }

        public void AddSelectionSetMembers(int selectionSetId, params int[] elementIds)
        {
            if (!m_selectionSets.ContainsKey(selectionSetId))
            {
                m_selectionSets.Add(selectionSetId, new HmIDCollection());
            }
            m_selectionSets[selectionSetId].AddRange(elementIds);
        }

        public void SetCalculationOption(string group, string name, object value)
        {
            m_calculationOptions[group + "." + name] = value;
        }

        public void AddResultField(ModelResultField resultField)
        {
            m_resultFields.Add(resultField);
        }

        public int ActiveScenario
        {
            get { return m_activeScenario; }
            set { m_activeScenario = value; }
        }

        public IList<ModelResultField> ResultFields { get { return m_resultFields; } }
        #endregion

        #region IDomainDataSet and its managers
        public IDomainElementManager DomainElementManager(int typeId) { return this; }

        public ISupportElementManager SupportElementManager(int typeId) { return this; }

        public IScenarioManager ScenarioManager { get { return this; } }

        public IFieldManager FieldManager { get { return this; } }

        public IDomainDataSet DomainDataSet { get { return this; } }

        public int ActiveScenarioID { get { return m_activeScenario; } }

        public object SupportElementField(string fieldName) { return Field(fieldName); }

        public object ResultField(string fieldName, string groupName, string tableName)
        {
            if (fieldName == "ScadaElementData_TargetElementValue")
            {
                return new ScadaElementTargetElementValueField(this);
            }

            foreach (ModelResultField resultField in m_resultFields)
            {
                if (resultField.Name == fieldName && resultField.TableName == tableName)
                {
                    return resultField;
                }
            }
            return null;
        }
        #endregion

        #region INumericalEngineInput
        public object GetCalculationOptionsValue(string group, string name)
        {
            object value;
            m_calculationOptions.TryGetValue(group + "." + name, out value);
            return value;
        }

        public HmIDCollection GetElementIDs(ModelingElementType modelingElementType, int domainTypeId)
        {
            HmIDCollection ids = new HmIDCollection();
            foreach (KeyValuePair<int, int> element in m_domainTypeIds)
            {
                if (element.Value == domainTypeId && m_modelingElementTypes[element.Key] == modelingElementType)
                {
                    ids.Add(element.Key);
                }
            }
            return ids;
        }

        public HmIDCollection GetSelectionSetIDs(int selectionSetId, int domainTypeId)
        {
            HmIDCollection ids = new HmIDCollection();
            if (m_selectionSets.ContainsKey(selectionSetId))
            {
                ids.AddRange(m_selectionSets[selectionSetId].FindAll(id => GetDomainElementTypeID(id) == domainTypeId));
            }
            return ids;
        }

        public IAlternativeRecordDataReader GetDomainElementDataReader(string domainName, string tableName,
            params string[] fieldNames)
        {
            return this;
        }

        public int GetDomainElementTypeID(int id)
        {
            int domainTypeId;
            m_domainTypeIds.TryGetValue(id, out domainTypeId);
            return domainTypeId;
        }

        public object GetSupportElementValue(string domainName, string fieldName, int id)
        {
            return ((IHmIDToObjectDictionary)Field(fieldName))[id];
        }

        public object GetValues(string fieldName) { return Field(fieldName); }
        #endregion

        #region Private Methods
        private ModelField Field(string fieldName)
        {
            ModelField field;
            return m_fields.TryGetValue(fieldName, out field) ? field : new ModelField();
        }
        #endregion

        #region Members
        private Dictionary<int, int> m_domainTypeIds = new Dictionary<int, int>();
        private Dictionary<int, ModelingElementType> m_modelingElementTypes = new Dictionary<int, ModelingElementType>();
        private Dictionary<string, ModelField> m_fields = new Dictionary<string, ModelField>();
        private Dictionary<int, HmIDCollection> m_selectionSets = new Dictionary<int, HmIDCollection>();
        private Dictionary<string, object> m_calculationOptions = new Dictionary<string, object>();
        private List<ModelResultField> m_resultFields = new List<ModelResultField>();
        private int m_activeScenario;
        #endregion
    }
}
