/*
 * The buttons a message box shows.
 */
public enum MessageBoxButtonChoice
{
    Ok,
    OkAndCancel,
}
