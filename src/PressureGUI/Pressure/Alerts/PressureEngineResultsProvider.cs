using System;
using System.Linq;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Calculations.Pressure;
namespace Syrofen.Calculations.Pressure.Alerts
{
    // This class implements the methods required by the Alarm DLL that makes design-time calls to the Engine for values
    // that represent various results (pressure, flow, etc.). 
    // This class should be instantiated for each calculation type (SS, EPS, etc.) so that the proper results are returned.
    public class PressureEngineResultsProvider : IEngineResultsProvider
    {
        // Numeric formatters used for the target results.
        private const StandardNumericFormatters HeadFormatter = StandardNumericFormatters.Head;
        private const StandardNumericFormatters FlowFormatter = StandardNumericFormatters.Flow;
        private const StandardNumericFormatters ScalarFormatter = StandardNumericFormatters.Scalar;
        private const StandardNumericFormatters PressureFormatter = StandardNumericFormatters.Pressure;
        private const StandardNumericFormatters VelocityFormatter = StandardNumericFormatters.Velocity;
        private const StandardNumericFormatters VolumeFormatter = StandardNumericFormatters.Volume;
        private const StandardNumericFormatters HeadlossFormatter = StandardNumericFormatters.Headloss;

        // Target attributes that map to engine results.
        private const int DemandAttribute = -297;
        private const int TankLevelAttribute = -55;
        private const int PressureAttribute = -54;
        private const int HydraulicGradeAttribute = -53;
        private const int PressureAtEndAttribute = -48;
        private const int PressureAtStartAttribute = -47;
        private const int HydraulicGradeAtEndAttribute = -46;
        private const int HydraulicGradeAtStartAttribute = -45;
        private const int FlowAttribute = -44;

        private EngineAdapter m_engineAdapter;
        private CalculationType m_calculationType;

        /// <summary>
        /// Creates a results provider for the given engine and calculation type.
        /// </summary>
        ///<param name="engineAdapter">The <see cref="EngineAdapter"/> to use as the provider</param>
        ///<param name="calculationType">The calculation type of the <see cref="EngineAdapter"/> 
        ///results to provide
        ///</param>
        public PressureEngineResultsProvider(EngineAdapter engineAdapter, CalculationType calculationType)
        {
            this.m_engineAdapter = engineAdapter;
            this.m_calculationType = calculationType;
        }

        #region IEngineResultsProvider Members

        /// <summary>
        /// Get the Target Result value from the Engine.
        /// </summary>
        /// <param name="targetResultType"><see cref="TargetResult"/> value</param>
        /// <param name="elementIndex">Engine Node or Link Index</param>
        /// <returns></returns>
        public double GetEngineResultValue(TargetResult targetResultType, int elementIndex)
        {
            double engineResult = 0.0d;                  
            
            // High_Pressure and Low_Pressure read plain node pressure, and the suction and
            // discharge heads read node total head. This works because
            // GetTargetResultForTargetAttribute has already replaced the link index with the start
            // or end node index. Results not listed here, such as Velocities or Headlosses, throw
            // and can only be read through GetEngineResultValues.
            switch (targetResultType)
            {
                case TargetResult.Pressure:
                case TargetResult.High_Pressure:
                case TargetResult.Low_Pressure:
                    engineResult = this.EngineAdapter.Pressure(elementIndex);
                    break;

                case TargetResult.Demands:
                    engineResult = this.EngineAdapter.Demand(elementIndex);
                    break;

                case TargetResult.TotalFlows:
                    engineResult = this.EngineAdapter.Flow(elementIndex);
                    break;

                case TargetResult.TankLevel:
                    engineResult = this.EngineAdapter.TankLevel(elementIndex);
                    break;

                case TargetResult.TotalHeads:
                case TargetResult.SuctionNodeTotalHead:
                case TargetResult.DischargeNodeTotalHead:
                    engineResult = this.EngineAdapter.TotalHead(elementIndex);
                    break;

                default:
                    throw new System.NotImplementedException("Unsupported target result type");
            }
            return engineResult;            
        }

        /// <summary>
        /// Get an array of TargetResult values from the Engine.
        /// </summary>
        /// <param name="targetResultType"><see cref="TargetResult"/> value</param>
        /// <param name="elementIndices">Array containing the Engine Node/Link Indexes to calculate for</param>
        /// <returns></returns>
        public float[] GetEngineResultValues(TargetResult targetResultType, int[] elementIndices)
        {
            float[] engineResults;
            // Returns the results of the given indices in one engine call, with the array length
            // passed as the count. High_Pressure, Low_Pressure and the suction and discharge heads
            // are not accepted here and throw.
            switch (targetResultType)
            {                
                case TargetResult.Velocities:
                    engineResults = EngineAdapter.Velocities(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.Headlosses:
                    engineResults = EngineAdapter.Headlosses(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.MinorHeadlosses:
                    engineResults = EngineAdapter.MinorLosses(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.TotalFlows:
                    engineResults = EngineAdapter.TotalFlows(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.Demands:
                    engineResults = EngineAdapter.Demands(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.Pressure:
                    engineResults = EngineAdapter.Pressures(elementIndices, elementIndices.Length);                    
                    break;

                // TankFlows reads tank volumes, matching the storage volume field that
                // GetTargetResultForResultFieldName maps to TankFlows.
                case TargetResult.TankFlows:
                    engineResults = EngineAdapter.TankVolumes(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.TotalHeads:
                    engineResults = EngineAdapter.TotalHeads(elementIndices, elementIndices.Length);                    
                    break;

                case TargetResult.TankLevel:
                    engineResults = EngineAdapter.TankLevels(elementIndices, elementIndices.Length);                    
                    break;

                default:
                    throw new System.NotImplementedException("Unsupported target result type");
            }
            return engineResults;
        }

        /// <summary>
        /// Return a Boolean valus indicating whether the given ModelElementTypeID is a Pressure Engine Link (pipe, pump, valve)
        /// </summary>
        /// <param name="modelElementTypeID"></param>
        /// <returns></returns>
        public bool IsPressureEngineLink(int modelElementTypeID)
        {
            // Only these type IDs count as links, 69 among them for pipes. Any other ID is treated
            // as a node, so a new link type must be added here or its IDs are looked up among
            // nodes.
            switch (modelElementTypeID)
            {
                case 60:
                case 61:
                case 62:
                case 64:
                case 65:
                case 66:
                case 68:
                case 69:
                case 71:
                case 72:
                case 300:
                case 307:
                case 309:
                case 310:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets the Demand, Pipe, Pump, Tank, or, Reservoir great-grandparent label
        /// (ElementID) for the engine element at the given index.  
        /// </summary>
        /// <param name="index">Engine node or link Index</param>
        /// <param name="modelElementTypeID">Whether the index represents a node or link</param>
        /// <returns></returns>
        public int GetElementIDFromIndex(int index, int modelElementTypeID)
        {
            if (IsPressureEngineLink(modelElementTypeID))
            {
                // Labels must be decimal element IDs; a non-numeric label throws FormatException,
                // and a null label gives 0.
                return Convert.ToInt32(EngineAdapter.GetLinkLabel(index));
            }
            else
            {
                return Convert.ToInt32(EngineAdapter.GetNodeLabel(index));
            }
        }

        /// <summary>
        /// Converts a collection of IDs of model elements to engine node/link indices.
        /// </summary>
        /// <param name="alertElementIds"></param>
        /// <param name="modelElementTypeID"></param>
        /// <returns></returns>
        public int[] GetElementIndicesFromIds(HmIDCollection alertElementIds, int modelElementTypeID)
        {
            // Indices come back in the same order as the IDs, and an empty collection gives an
            // empty array.
            int[] elementIndices = new int[alertElementIds.Count];
            bool isHydraulicLink = IsPressureEngineLink(modelElementTypeID);
            for (int i = 0; i < alertElementIds.Count; i++)
            {
                if (isHydraulicLink)
                {
                    elementIndices[i] = EngineAdapter.GetLinkIndex(alertElementIds[i].ToString());
                }
                else
                {
                    elementIndices[i] = EngineAdapter.GetNodeIndex(alertElementIds[i].ToString());
                }
            }
            return elementIndices;
        }

        /// <summary>
        /// Convert a given target attribute into its corresponding <see cref="Object"/>.
        /// </summary>
        /// <param name="enumerableTargetAttribute"><see cref="TargetAttribute"/> enumerable value</param>
        /// <param name="elementIndex">Corresponding Engine node/link index</param>
        /// <param name="formatterName"><see cref="Syrofen.Domain.SettingsManagement.Formatters"/> system name of formatter 
        /// for the given <see cref="TargetResult"/></param>
        /// <returns>A <see cref="TargetResult"/></returns>
        public TargetResult GetTargetResultForTargetAttribute(int enumerableTargetAttribute,
            ref int elementIndex, out string formatterName)
        {
            // Unmapped attributes return TargetResult.NULL with the Scalar formatter and leave
            // elementIndex unchanged, so callers must check for NULL.
            TargetResult value = TargetResult.NULL;
            // local variable needed to get start/end node indexes
            int startNodeIndex = -1;
            int endNodeIndex = -1;
            // Formatter names are the enum member names, e.g. "Scalar".
            formatterName = ScalarFormatter.ToString();
            
            // The example's velocity attribute -60 is not listed, so it returns NULL. For the four
            // start and end attributes, elementIndex must hold a link index on entry and holds the
            // start or end node index on return. For P-201 that is J-101's or J-102's index.
            switch (enumerableTargetAttribute)
            {
                case HydraulicGradeAttribute:
                    formatterName = HeadFormatter.ToString();
                    value = TargetResult.TotalHeads;
                    break;
                case DemandAttribute:
                    formatterName = FlowFormatter.ToString();
                    value = TargetResult.Demands;
                    break;
                case PressureAttribute:
                    formatterName = PressureFormatter.ToString();
                    value = TargetResult.Pressure;
                    break;
                case FlowAttribute:
                    formatterName = FlowFormatter.ToString();
                    value = TargetResult.TotalFlows;
                    break;
                case HydraulicGradeAtStartAttribute:
                    formatterName = HeadFormatter.ToString();
                    value = TargetResult.SuctionNodeTotalHead;
                    EngineAdapter.GetEndNodeIndexes(elementIndex, ref startNodeIndex, ref endNodeIndex);
                    elementIndex = startNodeIndex;
                    break;
                case HydraulicGradeAtEndAttribute:
                    formatterName = HeadFormatter.ToString();
                    value = TargetResult.DischargeNodeTotalHead;
                    EngineAdapter.GetEndNodeIndexes(elementIndex, ref startNodeIndex, ref endNodeIndex);
                    elementIndex = endNodeIndex;
                    break;
                case PressureAtStartAttribute:
                    formatterName = PressureFormatter.ToString();
                    // The start pressure is tagged High_Pressure and the end pressure
                    // Low_Pressure; both are read as the pressure of the node now held in
                    // elementIndex.
                    value = TargetResult.High_Pressure;
                    EngineAdapter.GetEndNodeIndexes(elementIndex, ref startNodeIndex, ref endNodeIndex);
                    elementIndex = startNodeIndex;
                    break;
                case PressureAtEndAttribute:
                    formatterName = PressureFormatter.ToString();
                    value = TargetResult.Low_Pressure;
                    EngineAdapter.GetEndNodeIndexes(elementIndex, ref startNodeIndex, ref endNodeIndex);
                    elementIndex = endNodeIndex;
                    break;
                case TankLevelAttribute:
                    // Tank level is shown with the head formatter.
                    formatterName = HeadFormatter.ToString();
                    value = TargetResult.TankLevel;
                    break;
                default:
                    break;
            }

            return value;
        }

        /// <summary>
        /// Convert a field name representing the result field with the alert's threshold value into its corresponding 
        /// <see cref="TargetResult"/>.
        /// </summary>
        /// <param name="resultFieldName">Name of the result field for the threshold value</param>
        /// <param name="criterionUnit"><see cref="Unit"/> of the criterion that the result field represents</param>
        /// <param name="formatterName"></param>
        /// <returns>A <see cref="TargetResult"/></returns>
        public TargetResult GetTargetResultForResultFieldName(string resultFieldName, out Unit criterionUnit, out string formatterName)
        {
            // Default to TargetResult.NULL for fields that expose no supported criterion result.
            TargetResult returnValue = TargetResult.NULL;
            // A null or empty name returns NULL with Unit.None and the Scalar formatter.
            criterionUnit = Unit.None;
            formatterName = ScalarFormatter.ToString();
            
            if (String.IsNullOrEmpty(resultFieldName))
            {
                return TargetResult.NULL;
            }
            
            // Names must match exactly, case included. "IdahoPipeResults_PipeFlowAbsolute", used
            // by alert 503 in the example, is not listed and gives NULL.
            switch (resultFieldName)
            {
                case "IdahoNodeResults_NodeHgl":
                    returnValue = TargetResult.TotalHeads;
                    criterionUnit = Unit.Feet;
                    formatterName = HeadFormatter.ToString();
                    break;
                case "IdahoDemandNodeResults_NodeDemand":
                    returnValue = TargetResult.Demands;
                    criterionUnit = Unit.GPM;
                    formatterName = FlowFormatter.ToString();
                    break;
                case "IdahoPressureNodeResults_NodePressure":
                    returnValue = TargetResult.Pressure;
                    criterionUnit = Unit.PSI;
                    formatterName = PressureFormatter.ToString();
                    break;
                // Pump and pipe discharge both map to total flow in GPM.
                case "IdahoPumpResults_ResultDischarge":
                case "IdahoPipeResults_PipeDischarge":
                    returnValue = TargetResult.TotalFlows;
                    criterionUnit = Unit.GPM;
                    formatterName = FlowFormatter.ToString();
                    break;
                case "IdahoPipeResults_PipeVelocity":
                    returnValue = TargetResult.Velocities;
                    criterionUnit = Unit.VelocityFeetPerSecond;
                    formatterName = VelocityFormatter.ToString();
                    break;
                case "IdahoPipeResults_PipeHeadloss":
                    returnValue = TargetResult.Headlosses;
                    criterionUnit = Unit.Feet;
                    formatterName = HeadlossFormatter.ToString();
                    break;
                case "IdahoPipeResults_PipeMinorHeadloss":
                    returnValue = TargetResult.MinorHeadlosses;
                    criterionUnit = Unit.Feet;
                    formatterName = HeadlossFormatter.ToString();
                    break;
                case "IdahoConventionalTankResults_CalculatedTankLevel":
                    returnValue = TargetResult.TankLevel;
                    criterionUnit = Unit.Feet;
                    formatterName = HeadFormatter.ToString();
                    break;
                case "IdahoConventionalTankResults_CalculatedStorageVolume":
                    returnValue = TargetResult.TankFlows;
                    criterionUnit = Unit.CubicFeet;
                    formatterName = VolumeFormatter.ToString();
                    break;
                default:
                    returnValue = TargetResult.NULL;
                    break;
            }
            
            return returnValue;
        }

        #endregion

        private int GetElementIndex(int elementID, int modelElementTypeID)
        {
            if (IsPressureEngineLink(modelElementTypeID))
            {
                return EngineAdapter.GetLinkIndex(elementID.ToString());
            }
            else
            {
                return EngineAdapter.GetNodeIndex(elementID.ToString());
            }
        }

        private EngineAdapter EngineAdapter
        {
            get { return m_engineAdapter; }
        }

        private CalculationType CalculationType
        {
            get { return m_calculationType; }
        }
    }
}
