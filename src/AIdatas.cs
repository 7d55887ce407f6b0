/*
 * An empty serializable class that declares no fields or members.
 */
using System;

[Serializable]
public class AIdatas
{
}
