using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.User.Exceptions;

namespace Syrofen.Calculations.Support
{
    /// <summary>
    /// Validates the engine input and keeps the warnings found.
    /// </summary>
    public class EngineValidater
    {
        #region Constructors
        public EngineValidater(INumericalEngineInput numericalEngineInput)
        {
            m_numericalEngineInput = numericalEngineInput;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Records a validation warning for the element.
        /// </summary>
        /// <param name="elementId">ID of the element the warning is about.</param>
        /// <param name="messageKey">Key of the warning.</param>
        /// <param name="messageId">ID of the warning's message.</param>
        protected void ValidationWarning(int elementId, MessageKeys messageKey, int messageId)
        {
            m_userNotifications.Add(new UserNotification(NotificationLevel.Warning, messageId,
                m_numericalEngineInput.GetDomainElementTypeID(elementId), elementId));
        }

        /// <summary>
        /// Checks the ID an element refers to.
        /// </summary>
        /// <param name="referencedId">The ID referred to.</param>
        /// <param name="modelingElementType">The kind of element that must be referred to.</param>
        /// <param name="elementId">ID of the element that refers.</param>
        /// <param name="invalidKey">Key of the warning when no element has the ID.</param>
        /// <param name="invalidId">ID of that warning's message.</param>
        /// <param name="mismatchKey">Key of the warning when the element is of another kind.</param>
        /// <param name="mismatchId">ID of that warning's message.</param>
        /// <param name="isWarning">Whether the problems found are warnings; the alert definitions only give warnings.</param>
        /// <returns>The ID referred to; 0 when none is set, -1 when it is not valid.</returns>
        protected int ValidateReferencedElement(object referencedId, ModelingElementType modelingElementType, int elementId,
            MessageKeys invalidKey, int invalidId, MessageKeys mismatchKey, int mismatchId, bool isWarning)
        {
            if (referencedId == null || (int)referencedId == 0)
            {
                return 0;
            }

            int id = (int)referencedId;
            int domainTypeId = m_numericalEngineInput.GetDomainElementTypeID(id);
            if (domainTypeId == 0)
            {
                ValidationWarning(elementId, invalidKey, invalidId);
                return -1;
            }

            if (!m_numericalEngineInput.GetElementIDs(modelingElementType, domainTypeId).Contains(id))
            {
                ValidationWarning(elementId, mismatchKey, mismatchId);
                return -1;
            }

            return id;
        }

        /// <summary>
        /// Hands on the warnings recorded so far.
        /// </summary>
        /// <param name="throwWarnings">Whether to throw an <see cref="EngineWarningsException"/> carrying the warnings.</param>
        protected void ProcessUserNotifications(bool throwWarnings)
        {
            if (throwWarnings && m_userNotifications.Count > 0)
            {
                IUserNotification[] userNotifications = m_userNotifications.ToArray();
                m_userNotifications.Clear();
                throw new EngineWarningsException(userNotifications);
            }
        }
        #endregion

        #region Members
        protected INumericalEngineInput m_numericalEngineInput;
        private List<IUserNotification> m_userNotifications = new List<IUserNotification>();
        #endregion
    }
}
