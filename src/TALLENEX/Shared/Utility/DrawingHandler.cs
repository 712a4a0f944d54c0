namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Drawing helpers. ScribeText.cs and SplitPoint.cs name this class in an alias (DD) but call
    /// nothing on it, so it has no members.
    /// </summary>
    public static class DrawingHandler
    {
    }
}
