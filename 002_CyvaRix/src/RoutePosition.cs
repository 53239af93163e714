namespace CyvaRix
{
    /// <summary>
    /// Four positions taken by RouteMove; an unset value defaults to Up.
    /// </summary>
    public enum RoutePosition
    {
        Up, Down, First, Last
    }
}
