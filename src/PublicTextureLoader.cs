/*
 * Loads the public textures bundle through the bundle loader and loads all of its assets once the
 * bundle arrives.
 */
using Common;
using UnityEngine;


public class PublicTextureLoader
{
    //用来存放公用贴图的bundle
    public static void Initialize()
    {
        string path = "publictextures/";
      
        JallaRa.Network.Utility.CSingleton<BundleLoader>.Singleton.LoadAssetBundle(path + "publictextures.u", (ar) =>
        {
            ar.LoadAll();
        }, true, false);
    }


}
