using System;

namespace Syrofen.Support.User.Exceptions
{
    /// <summary>
    /// Thrown when the engine input has errors the calculation cannot go on with.
    /// </summary>
    public class EngineFatalErrorException : Exception
    {
        #region Constructors
        public EngineFatalErrorException(IUserNotification[] userNotifications)
        {
            m_userNotifications = userNotifications;
        }
        #endregion

        #region Properties
        public IUserNotification[] UserNotifications { get { return m_userNotifications; } }
        #endregion

        #region Members
        private IUserNotification[] m_userNotifications;
        #endregion
    }
}
