// Stand-in for the EPANET engine and its native help library (Epanet2Help.dll), which no package
// registry serves. It holds a network the caller builds and the results of the current time step
// that the caller sets, as the engine would leave them, and answers the calls the alerts make.
using System.Collections.Generic;

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// Passes data to and from the engine. Node and link indices are 1-based; 0 stands for an unknown label.
    /// </summary>
    public class EngineAdapter
    {
        #region Network
        /// <summary>
        /// Adds a node and returns its index.
        /// </summary>
        public int AddNode(string label)
        {
            m_nodeLabels.Add(label);
            m_nodeResults.Add(new float[5]);
            return m_nodeLabels.Count;
        }

        /// <summary>
        /// Adds a link between two nodes and returns its index.
        /// </summary>
        public int AddLink(string label, string startNodeLabel, string endNodeLabel)
        {
            m_linkLabels.Add(label);
            m_linkEndNodes.Add(new int[] { GetNodeIndex(startNodeLabel), GetNodeIndex(endNodeLabel) });
            m_linkResults.Add(new float[4]);
            return m_linkLabels.Count;
        }

        /// <summary>
        /// Sets the current time step's results of a node.
        /// </summary>
        public void SetNodeResults(string label, float pressure, float totalHead, float demand, float tankLevel,
            float tankVolume)
        {
            m_nodeResults[GetNodeIndex(label) - 1] = new float[] { pressure, totalHead, demand, tankLevel, tankVolume };
        }

        /// <summary>
        /// Sets the current time step's results of a link.
        /// </summary>
        public void SetLinkResults(string label, float flow, float velocity, float headloss, float minorLoss)
        {
            m_linkResults[GetLinkIndex(label) - 1] = new float[] { flow, velocity, headloss, minorLoss };
        }

        public string GetNodeLabel(int index) { return m_nodeLabels[index - 1]; }

        public string GetLinkLabel(int index) { return m_linkLabels[index - 1]; }

        public int GetNodeIndex(string label) { return m_nodeLabels.IndexOf(label) + 1; }

        public int GetLinkIndex(string label) { return m_linkLabels.IndexOf(label) + 1; }

        public void GetEndNodeIndexes(int linkIndex, ref int startNodeIndex, ref int endNodeIndex)
        {
            startNodeIndex = m_linkEndNodes[linkIndex - 1][0];
            endNodeIndex = m_linkEndNodes[linkIndex - 1][1];
        }
        #endregion

        #region Results of one element
        public float Pressure(int nodeIndex) { return NodeResult(nodeIndex, PressureResult); }

        public float TotalHead(int nodeIndex) { return NodeResult(nodeIndex, TotalHeadResult); }

        public float Demand(int nodeIndex) { return NodeResult(nodeIndex, DemandResult); }

        public float TankLevel(int nodeIndex) { return NodeResult(nodeIndex, TankLevelResult); }

        public float Flow(int linkIndex) { return LinkResult(linkIndex, FlowResult); }
        #endregion

        #region Results of many elements
        public float[] Pressures(int[] indices, int count) { return NodeResults(indices, count, PressureResult); }

        public float[] TotalHeads(int[] indices, int count) { return NodeResults(indices, count, TotalHeadResult); }

        public float[] Demands(int[] indices, int count) { return NodeResults(indices, count, DemandResult); }

        public float[] TankLevels(int[] indices, int count) { return NodeResults(indices, count, TankLevelResult); }

        public float[] TankVolumes(int[] indices, int count) { return NodeResults(indices, count, TankVolumeResult); }

        public float[] TotalFlows(int[] indices, int count) { return LinkResults(indices, count, FlowResult); }

        public float[] Velocities(int[] indices, int count) { return LinkResults(indices, count, VelocityResult); }

        public float[] Headlosses(int[] indices, int count) { return LinkResults(indices, count, HeadlossResult); }

        public float[] MinorLosses(int[] indices, int count) { return LinkResults(indices, count, MinorLossResult); }
        #endregion

        #region Private Methods
        private float NodeResult(int nodeIndex, int result) { return m_nodeResults[nodeIndex - 1][result]; }

        private float LinkResult(int linkIndex, int result) { return m_linkResults[linkIndex - 1][result]; }

        private float[] NodeResults(int[] indices, int count, int result)
        {
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = NodeResult(indices[i], result);
            }
            return values;
        }

        private float[] LinkResults(int[] indices, int count, int result)
        {
            float[] values = new float[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = LinkResult(indices[i], result);
            }
            return values;
        }
        #endregion

        #region Members
        // Positions of the results in a node's and a link's result array.
        private const int PressureResult = 0;
        private const int TotalHeadResult = 1;
        private const int DemandResult = 2;
        private const int TankLevelResult = 3;
        private const int TankVolumeResult = 4;
        private const int FlowResult = 0;
        private const int VelocityResult = 1;
        private const int HeadlossResult = 2;
        private const int MinorLossResult = 3;

        private List<string> m_nodeLabels = new List<string>();
        private List<float[]> m_nodeResults = new List<float[]>();
        private List<string> m_linkLabels = new List<string>();
        private List<int[]> m_linkEndNodes = new List<int[]>();
        private List<float[]> m_linkResults = new List<float[]>();
        #endregion
    }
}
