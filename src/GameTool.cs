/*
 * Declares an empty class that holds no state and has no behavior.
 */
using UnityEngine;

public class GameTool
{

}
