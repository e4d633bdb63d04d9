using System.Collections.Generic;

namespace Syrofen.Support.Support
{
    /// <summary>
    /// A collection of element IDs.
    /// </summary>
    public class HmIDCollection : List<int>
    {
    }
}
