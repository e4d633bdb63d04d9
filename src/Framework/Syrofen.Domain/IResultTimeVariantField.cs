using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
    /// <summary>
    /// A result field with a value per time step.
    /// </summary>
    public interface IResultTimeVariantField : IResultField
    {
        /// <summary>
        /// The value of one element at one time step of a scenario.
        /// </summary>
        object GetValue(int elementId, int scenarioId, int timeStepIndex);

        /// <summary>
        /// The values of the given elements at one time step of a scenario, by element ID.
        /// </summary>
        IDictionary GetValuesForElementIDs(HmIDCollection elementIds, int scenarioId, int timeStepIndex);
    }
}
