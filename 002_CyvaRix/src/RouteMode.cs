/*
 * Two route modes; an unset field defaults to Move, ordinal zero.
 */
namespace CyvaRix
{
    public enum RouteMode
    {
        Move, Copy
    }
}
