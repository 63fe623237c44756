// Stands in for HybridCLR (HybridCLR): metadata loading for AOT assemblies; the .NET runtime has all metadata, so it reports OK.
namespace HybridCLR
{
    public enum LoadImageErrorCode
    {
        OK = 0,
        BAD_IMAGE,
        NOT_IMPLEMENT,
        AOT_ASSEMBLY_NOT_FIND,
        HOMOLOGOUS_ONLY_SUPPORT_AOT_ASSEMBLY,
        HOMOLOGOUS_ASSEMBLY_HAS_LOADED,
    }

    public enum HomologousImageMode { Consistent, SuperSet }

    public static class RuntimeApi
    {
        public static LoadImageErrorCode LoadMetadataForAOTAssembly(byte[] dllBytes, HomologousImageMode mode) => LoadImageErrorCode.OK;
    }
}
