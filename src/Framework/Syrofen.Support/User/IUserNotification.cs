namespace Syrofen.Support.User
{
    /// <summary>
    /// A message for the user about one element.
    /// </summary>
    public interface IUserNotification
    {
        NotificationLevel Level { get; }

        /// <summary>
        /// Printed with Level for each validation notification.
        /// </summary>
        int MessageId { get; }

        /// <summary>
        /// The domain element type ID of the element.
        /// </summary>
        int ElementType { get; }

        /// <summary>
        /// The ID of the element the message is about.
        /// </summary>
        int ElementId { get; }
    }
}
