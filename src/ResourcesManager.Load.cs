/*
 * Each ActionHandler variant casts its stored handler to the matching Callback shape and calls it
 * with the loaded object as T, plus any user data; a handler of any other shape is skipped
 * silently.
 */
using UnityEngine;

/// <summary>
/// The synchronous load used by CustomResources, and the handler calls of the async pipeline.
/// </summary>
public partial class ResourcesManager
{
    public T Load<T>(string path) where T : Object
    {
        // Resources.Load returns null when nothing of type T exists at the path.
        return Resources.Load<T>(path);
    }

    public partial class ActionHandler<T>
    {
        public override void Invoke(Object current)
        {
            Callback<T> callback = handler as Callback<T>;
            if (callback != null)
                callback(current as T);
        }
    }

    public partial class ActionHandler_U1<T, U1>
    {
        public override void Invoke(Object current)
        {
            Callback<T, U1> callback = handler as Callback<T, U1>;
            if (callback != null)
                callback(current as T, userData);
        }
    }

    public partial class ActionHandler_U2<T, U1, U2>
    {
        public override void Invoke(Object current)
        {
            Callback<T, U1, U2> callback = handler as Callback<T, U1, U2>;
            if (callback != null)
                callback(current as T, userData1, userData2);
        }
    }
}
