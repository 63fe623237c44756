/*
 * Points the loader at a single fixed Lua bundle path in the local package, with empty completion
 * and dispose hooks, so the item keeps no reference to what was loaded.
 */
using UnityEngine;
using UYooAsset;

namespace Common
{
    public class LuaAssetItem : LoadingBundle
    {
        public AssetRequest Req { get; private set; }

        public override string FullPath
        {
            get { return "lua/luascripts.u"; }
        }
        protected override PackageType packageType
        {
            get { return PackageType.LocalAsset; }
        }

        protected override void OnLoadedComplete(YooAsset.AssetHandle req)
        {
            
        }

        protected override void Dispose()
        {
            
        }
    }
}
