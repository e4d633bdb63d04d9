// Part of the stand-in for the product's model database: a result field with the values the
// caller stored per element, scenario and time step.
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
    /// <summary>
    /// A time-variant result field of the model; a value that was not stored reads as NaN.
    /// </summary>
    public class ModelResultField : IResultTimeVariantField, IDomainField, IUnitizedField, IResultFieldType
    {
        #region Constructors
        /// <param name="name">System name of the field.</param>
        /// <param name="tableName">Name of the result table the field belongs to.</param>
        /// <param name="elementTypeId">Domain element type ID of the elements the field holds results of.</param>
        /// <param name="targetAttribute">The SCADA target attribute the field serves.</param>
        /// <param name="storageUnitIndex">Unit the values are stored in.</param>
        /// <param name="numericFormatterName">Name of the numeric formatter of the values.</param>
        public ModelResultField(string name, string tableName, int elementTypeId, int targetAttribute,
            UnitConversionManager.UnitIndex storageUnitIndex, string numericFormatterName)
        {
            m_name = name;
            m_tableName = tableName;
            m_elementTypeId = elementTypeId;
            m_targetAttribute = targetAttribute;
            m_storageUnitIndex = storageUnitIndex;
            m_numericFormatterName = numericFormatterName;
        }
        #endregion

        #region Public Methods
        public void SetValue(int elementId, int scenarioId, int timeStepIndex, double value)
        {
            m_values[(elementId, scenarioId, timeStepIndex)] = value;
        }

        public object GetValue(int elementId, int scenarioId, int timeStepIndex)
        {
            double value;
            return m_values.TryGetValue((elementId, scenarioId, timeStepIndex), out value) ? value : double.NaN;
        }

        public IDictionary GetValuesForElementIDs(HmIDCollection elementIds, int scenarioId, int timeStepIndex)
        {
            Dictionary<int, object> values = new Dictionary<int, object>();
            foreach (int elementId in elementIds)
            {
                values[elementId] = GetValue(elementId, scenarioId, timeStepIndex);
            }
            return values;
        }
        #endregion

        #region Properties
        public string Name { get { return m_name; } }

        public string TableName { get { return m_tableName; } }

        public int ElementTypeId { get { return m_elementTypeId; } }

        public int TargetAttribute { get { return m_targetAttribute; } }

        public UnitConversionManager.UnitIndex StorageUnitIndex { get { return m_storageUnitIndex; } }

        public string NumericFormatterName { get { return m_numericFormatterName; } }

        public IFieldType FieldType { get { return this; } }
        #endregion

        #region Members
        private string m_name;
        private string m_tableName;
        private int m_elementTypeId;
        private int m_targetAttribute;
        private UnitConversionManager.UnitIndex m_storageUnitIndex;
        private string m_numericFormatterName;
        private Dictionary<(int, int, int), double> m_values = new Dictionary<(int, int, int), double>();
        #endregion
    }
}
