using System;

namespace Syrofen.Support.Units
{
    /// <summary>
    /// Maps the units to the indices they are stored under.
    /// </summary>
    public class UnitConversionManager
    {
        #region UnitIndex
        /// <summary>
        /// The storage index of a unit.
        /// </summary>
        public enum UnitIndex
        {
            None,
            Feet,
            GPM,
            PSI,
            VelocityFeetPerSecond,
            CubicFeet
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The unit stored under the given index.
        /// </summary>
        public Unit UnitAt(UnitIndex unitIndex)
        {
            return m_units[(int)unitIndex];
        }

        /// <summary>
        /// The index the given unit is stored under.
        /// </summary>
        public UnitIndex UnitIndexFor(Unit unit)
        {
            return (UnitIndex)Array.IndexOf(m_units, unit);
        }
        #endregion

        #region Properties
        public static UnitConversionManager Current { get { return s_current; } }
        #endregion

        #region Members
        private static readonly UnitConversionManager s_current = new UnitConversionManager();

        // The units by storage index.
        private readonly Unit[] m_units = new Unit[] { Unit.None, Unit.Feet, Unit.GPM, Unit.PSI, 
            Unit.VelocityFeetPerSecond, Unit.CubicFeet };
        #endregion
    }
}
