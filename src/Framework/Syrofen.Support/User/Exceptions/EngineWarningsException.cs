using System;

namespace Syrofen.Support.User.Exceptions
{
    /// <summary>
    /// Thrown to hand on the warnings found while validating the engine input.
    /// </summary>
    public class EngineWarningsException : Exception
    {
        #region Constructors
        public EngineWarningsException(IUserNotification[] userNotifications)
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
