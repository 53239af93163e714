namespace CyvaRix.Config.Types
{
    /// <summary>
    /// MM7 schema versions.
    /// </summary>
    public enum Mm7Schema
    {
        Rel5Mm7_1_0, Rel5Mm7_1_2, Rel6Mm7_1_0
    }
}
