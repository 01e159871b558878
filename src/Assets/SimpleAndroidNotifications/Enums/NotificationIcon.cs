/*
 * Declares the notification icon choices; only one value exists.
 */
namespace Assets.SimpleAndroidNotifications.Enums
{
    public enum NotificationIcon
    {
        Small_Icon,
    }
}
