using System;

namespace Syrofen.Support.User.Exceptions
{
    /// <summary>
    /// Thrown when the user cancels the calculation.
    /// </summary>
    public class EngineCancelException : Exception
    {
        public EngineCancelException(string message) : base(message)
        {
        }
    }
}
