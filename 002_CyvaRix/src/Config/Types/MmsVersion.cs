namespace CyvaRix.Config.Types
{
    /// <summary>
    /// MMS protocol versions.
    /// </summary>
    public enum MmsVersion
    {
        V1_0, V1_1, V1_2
    }
}
