/*
 * Three charset modes; an unset field defaults to BestMatch, ordinal zero.
 */
namespace CyvaRix.Config.Types
{
    public enum CharsetMode
    {
        BestMatch, Transform, Enforce
    }
}
