namespace Syrofen.Support.User
{
    /// <summary>
    /// The level of a user notification or alert message.
    /// </summary>
    public enum NotificationLevel
    {
        /// <summary>A validation warning.</summary>
        Warning,
        Alert,
        Alarm
    }
}
