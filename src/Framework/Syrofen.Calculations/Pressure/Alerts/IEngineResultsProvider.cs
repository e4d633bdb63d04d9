using System;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
namespace Syrofen.Calculations.Pressure.Alerts
{
    /// <summary>
    /// This interface defines methods that must be implemented by classes that wish to provide Analysis values to the
    /// AlarmController class METHOD, or to some other class that performs alarm emthods.  These methods affectively abstract 
    /// the AlarmController class from all implementing classes.
    /// </summary>
    public interface IEngineResultsProvider
    {
        /// <summary>
        /// Get the Engine-calculated value for the given Target Result using the provided index.
        /// </summary>
        /// <param name="targetResultType"></param>
        /// <param name="elementIndex"></param>
        /// <returns></returns>
        double GetEngineResultValue(TargetResult targetResultType, int elementIndex);

        /// <summary>
        /// Batch form of GetEngineResultValue, taking indices such as those returned by
        /// GetElementIndicesFromIds. It returns float rather than double, so its values carry less
        /// precision than the single-index call. Results read one way should not be expected to
        /// match those read the other way exactly, for example when comparing against an alert
        /// threshold.
        /// </summary>
        float[] GetEngineResultValues(TargetResult targetResultType, int[] elementIndices);

        /// <summary>
        /// GetElementIDFromIndex and GetElementIndicesFromIds both take a modelElementTypeID that
        /// says whether an engine index names a node or a link. This reports which of the two a
        /// given element type maps to in the pressure engine.
        /// </summary>
        bool IsPressureEngineLink(int modelElementTypeID);

       	/// <summary>
        /// Gets the Demand, Pipe, Pump, Tank, or, Reservoir great-grandparent label 
        /// (ElementID) for the engine element at the given index.  
        /// </summary>
        /// <param name="index"></param>
        /// <param name="modelElementTypeID">Whether the index represents a node or link</param>
        /// <returns>Great-grandparent ElementID</returns>
        int GetElementIDFromIndex(int index, int modelElementTypeID);

        /// <summary>
        /// Convert a collection of IDs of model elements to engine node/link indices and put them into an integer array.
        /// </summary>
        /// <param name="alertElementIds">Element IDs to convert to engine node/link indices.</param>
        /// <param name="modelElementTypeID">Type of the model elements with the given IDs.</param>
        /// <returns></returns>
        int[] GetElementIndicesFromIds(HmIDCollection alertElementIds, int modelElementTypeID);

        /// <summary>
        /// Convert a given target attribute into its corresponding <see cref="Object"/>.
        /// </summary>
        /// <param name="enumerableTargetAttribute"><see cref="TargetAttribute"/> enumerable value.</param>
        /// <param name="elementIndex">Corresponding Engine node/link index.</param>
        /// <param name="formatterName"><see cref="Syrofen.Domain.SettingsManagement.Formatters"/> system name of formatter 
        /// for the given <see cref="TargetResult"/>.</param>
        /// <returns>A <see cref="TargetResult"/></returns>
        TargetResult GetTargetResultForTargetAttribute(int enumerableTargetAttribute, ref int elementIndex, out string formatterName);

        /// <summary>
        /// Convert a field representing the result field with the alert's threshold value into its corresponding 
        /// <see cref="TargetResult"/>.
        /// </summary>
        /// <param name="resultFieldName"><see cref="Syrofen.Domain.IField"/> for the threshold value.</param>
        /// <param name="criterionUnit"><see cref="Unit"/> of the criterion that the result field represents.</param>
        /// <param name="formatterName"></param>
        /// <returns></returns>
        TargetResult GetTargetResultForResultFieldName(string resultFieldName, out Unit criterionUnit, out string formatterName);
    }
}
