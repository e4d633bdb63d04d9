namespace Syrofen.Domain
{
    /// <summary>
    /// The data of one model.
    /// </summary>
    public interface IDomainDataSet
    {
        /// <summary>
        /// The manager of the elements of the given domain element type.
        /// </summary>
        IDomainElementManager DomainElementManager(int typeId);

        /// <summary>
        /// The manager of the support elements of the given domain element type.
        /// </summary>
        ISupportElementManager SupportElementManager(int typeId);

        /// <summary>
        /// The scenarios of this model, including the active one.
        /// </summary>
        IScenarioManager ScenarioManager { get; }

        /// <summary>
        /// The fields of this model, where result fields are looked up by name.
        /// </summary>
        IFieldManager FieldManager { get; }
    }
}
