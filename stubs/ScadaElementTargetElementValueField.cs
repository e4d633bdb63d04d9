// Part of the stand-in for the product's model database: the field that gives, for a SCADA
// element, the result field of its target element's type and target attribute.
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Water
{
    /// <summary>
    /// The calculated value of the target of each SCADA element.
    /// </summary>
    public class ScadaElementTargetElementValueField
    {
        public ScadaElementTargetElementValueField(InMemoryModel model)
        {
            m_model = model;
        }

        /// <summary>
        /// The result field that serves the SCADA element's target element type and target attribute, or null.
        /// </summary>
        /// <param name="scadaElementId">ID of the SCADA element.</param>
        /// <param name="scenarioId">ID of the scenario.</param>
        /// <param name="fieldIndex">Set to the index of the result field found.</param>
        public object GetTargetField(int scadaElementId, int scenarioId, ref int fieldIndex)
        {
            int targetElementId = (int)m_model.GetSupportElementValue("Scada", "Scada_TargetElement", scadaElementId);
            int targetAttribute = (int)m_model.GetSupportElementValue("Scada", "TargetAttribute", scadaElementId);
            int elementTypeId = m_model.GetDomainElementTypeID(targetElementId);

            for (int i = 0; i < m_model.ResultFields.Count; i++)
            {
                if (m_model.ResultFields[i].ElementTypeId == elementTypeId &&
                    m_model.ResultFields[i].TargetAttribute == targetAttribute)
                {
                    fieldIndex = i;
                    return m_model.ResultFields[i];
                }
            }
            return null;
        }

        private InMemoryModel m_model;
    }
}
