namespace Syrofen.Domain
{
    /// <summary>
    /// Manages the scenarios of a model.
    /// </summary>
    public interface IScenarioManager
    {
        /// <summary>
        /// The ID of the scenario that is currently active.
        /// </summary>
        int ActiveScenarioID { get; }
    }
}
