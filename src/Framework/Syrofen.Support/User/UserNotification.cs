/*
 * Holds one message for the user as four values, set by the constructor and read through get-only
 * properties. EngineValidater creates these at the Warning level, taking the element type from the
 * engine input's lookup for the element's ID.
 */
namespace Syrofen.Support.User
{
    /// <summary>
    /// A message for the user about one element.
    /// </summary>
    public class UserNotification : IUserNotification
    {
        #region Constructors
        /// <summary>
        /// No argument is checked, so a zero element type is stored as given.
        /// </summary>
        public UserNotification(NotificationLevel level, int messageId, int elementType, int elementId)
        {
            m_level = level;
            m_messageId = messageId;
            m_elementType = elementType;
            m_elementId = elementId;
        }
        #endregion

        #region Properties
        public NotificationLevel Level { get { return m_level; } }

        public int MessageId { get { return m_messageId; } }

        public int ElementType { get { return m_elementType; } }

        public int ElementId { get { return m_elementId; } }
        #endregion

        #region Members
        private NotificationLevel m_level;
        private int m_messageId;
        private int m_elementType;
        private int m_elementId;
        #endregion
    }
}
