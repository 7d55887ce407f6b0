/*
 * Loads assets by short name: sprites straight from Resources under Sprites/, and prefabs and
 * materials through ResourcesManager under Prefabs/ and Shader/.
 */
using UnityEngine;

public class CustomResources
{
    public static Sprite GetSpriteByName(string name)
    {
        return Resources.Load<Sprite>("Sprites/" + name);
    }

    public static GameObject GetPrefabByName(string name)
    {
        return UnitySingleton<ResourcesManager>.Instance.Load<GameObject>("Prefabs/" + name);
    }

    public static Material GetMatByName(string name)
    {
        return UnitySingleton<ResourcesManager>.Instance.Load<Material>("Shader/" + name);
    }
}
