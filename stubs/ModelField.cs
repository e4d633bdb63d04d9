// Part of the stand-in for the product's model database: the values of one field by element ID.
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// The values of one field of the model by element ID: null, or NaN as a number, where none is set.
    /// </summary>
    public class ModelField : IHmIDToObjectDictionary, IHmIDToDoubleDictionary, IAlertCriterionValueUnitiedField
    {
        public void SetValue(int id, object value)
        {
            m_values[id] = value;
        }

        object IHmIDToObjectDictionary.this[int id]
        {
            get
            {
                object value;
                m_values.TryGetValue(id, out value);
                return value;
            }
        }

        double IHmIDToDoubleDictionary.this[int id]
        {
            get { return GetDoubleValue(id); }
        }

        public double GetDoubleValue(int id)
        {
            object value;
            return m_values.TryGetValue(id, out value) ? Convert.ToDouble(value) : double.NaN;
        }

        private Dictionary<int, object> m_values = new Dictionary<int, object>();
    }
}
