// Stand-in for the local-notifications asset's small-icon choice, the type of NotificationParams.SmallIcon; the game names none of its icons.
public enum NotificationIcon {
}
