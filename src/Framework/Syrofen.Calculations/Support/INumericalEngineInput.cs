using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Support
{
    /// <summary>
    /// The model's input to a numerical engine; the calculation hands it in.
    /// </summary>
    public interface INumericalEngineInput
    {
        /// <summary>
        /// The value of a calculation option.
        /// </summary>
        object GetCalculationOptionsValue(string group, string name);

        /// <summary>
        /// The IDs of the elements of the given kind and domain element type.
        /// </summary>
        HmIDCollection GetElementIDs(ModelingElementType modelingElementType, int domainTypeId);

        /// <summary>
        /// The IDs of the members of a selection set that are of the given domain element type.
        /// </summary>
        HmIDCollection GetSelectionSetIDs(int selectionSetId, int domainTypeId);

        /// <summary>
        /// A reader of the given fields of the elements of a domain.
        /// </summary>
        IAlternativeRecordDataReader GetDomainElementDataReader(string domainName, string tableName, params string[] fieldNames);

        /// <summary>
        /// The domain element type ID of the element with the given ID; 0 when there is no such element.
        /// </summary>
        int GetDomainElementTypeID(int id);

        /// <summary>
        /// The value of a field of a support element.
        /// </summary>
        object GetSupportElementValue(string domainName, string fieldName, int id);

        /// <summary>
        /// The ID of the active scenario. The example sets it to 1 and stores its pipe results
        /// under scenario 1, so both must agree for those results to be found.
        /// </summary>
        int ActiveScenario { get; }
    }
}
