/*
 * The framework's log calls, handed on to UnityEngine.Debug.
 */
using UnityEngine;

public static class FLogger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }

    /// <summary>
    /// string.Format throws FormatException when the format names more arguments than it is given,
    /// for example "{1}" with one argument.
    /// </summary>
    public static void LogError(string format, params object[] args)
    {
        Debug.LogError(string.Format(format, args));
    }

    /// <summary>
    /// Assert only logs on a false condition; it neither throws nor stops, and it formats only
    /// then.
    /// </summary>
    public static void Assert(bool condition, string format, params object[] args)
    {
        if (!condition)
        {
            Debug.LogError(string.Format(format, args));
        }
    }
}
