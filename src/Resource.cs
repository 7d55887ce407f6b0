/*
 * Wraps one loaded asset, plus its source bundle and byte size when it came from a bundle. Dispose
 * unloads that whole bundle, including its loaded objects, or calls Resources.UnloadAsset for a
 * plain asset that is not a GameObject or component, then drops the asset reference.
 */
using System;
using UnityEngine;

//代表一次资源获取结果
public class Resource : IDisposable
{
    public readonly string name;
    public UnityEngine.Object Asset {get; private set;}
    public readonly AssetBundle assetBundle;
    public readonly int assetBundleSize;

    public Resource(string name, UnityEngine.Object asset){
        this.name = name;
        this.Asset = asset;
    }

    public Resource(string name, UnityEngine.Object asset, AssetBundle assetBundle, int assetBundleSize){
        this.name = name;
        this.Asset = asset;
        this.assetBundle = assetBundle;
        this.assetBundleSize = assetBundleSize;
    }


    public void Dispose(){        
        if(assetBundle != null)
            assetBundle.Unload(true);
        else if(!(Asset is GameObject) && !(Asset is Component))
            Resources.UnloadAsset(Asset);
        Asset = null;
    }
}
