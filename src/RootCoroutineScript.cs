/*
 * Declares an empty MonoBehaviour that Unity also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RootCoroutineScript : MonoBehaviour
{
}
