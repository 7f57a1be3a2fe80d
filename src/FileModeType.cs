namespace ALVERIX.VketCloudSDK.Exporter
{
    /// <summary>
    /// Which file of an HEOObject the build exports.
    /// </summary>
    public enum FileModeType
    {
        HEO,
        VRM,
        Emissive,
        GLB,
    }
}
