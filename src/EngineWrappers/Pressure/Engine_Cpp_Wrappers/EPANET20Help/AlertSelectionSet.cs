/*
 * Works out and caches the element IDs an alert applies to, for one element type. A selection-set
 * ID of 0 means every element of that type known to the engine input. Any other ID asks the engine
 * input for that selection set's IDs of the type. The collection is built on the first read of
 * SelectionSetIds and reused afterwards, and IsElementWithinAdjustmentScope tests membership
 * against it.
 */
using System;

using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Pressure.Alerts
{
	#region AlertSelectionSet
	public class AlertSelectionSet
	{
		public AlertSelectionSet(INumericalEngineInput numericalEngineInput, int selectionSetId, 
			DomainElementType elementTypeID)
		{
			m_engineInput = numericalEngineInput;
			m_selectionSetID = selectionSetId;
			m_modelElementTypeID = elementTypeID;
		}

		public bool IsElementWithinAdjustmentScope(int elementId)
		{
 			return SelectionSetIds.Contains(elementId);
		}	

		public HmIDCollection SelectionSetIds
		{
			get
			{
				// The collection is built only once, so later changes to the engine input are not
				// seen by this instance.
				if (m_selectionSetIds == null)
				{
					HmIDCollection selectionSetIDs = new HmIDCollection();

					if (SelectionSetID == 0)
					{
						selectionSetIDs.AddRange(m_engineInput.GetElementIDs(ModelingElementType.ModelingElement, (int)ModelElementTypeID));
					}
					else 
					{
						selectionSetIDs.AddRange(m_engineInput.GetSelectionSetIDs(m_selectionSetID,(int)ModelElementTypeID));
					}

					m_selectionSetIds = selectionSetIDs;
				}

				return m_selectionSetIds;
			}
		}

		private DomainElementType ModelElementTypeID{get{return m_modelElementTypeID;}}

		private int SelectionSetID{get{return m_selectionSetID;}}

		private INumericalEngineInput m_engineInput;
		private int m_selectionSetID;
		private HmIDCollection m_selectionSetIds;
		private DomainElementType m_modelElementTypeID;
	}
	#endregion
}
