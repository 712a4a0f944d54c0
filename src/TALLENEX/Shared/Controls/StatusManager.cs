namespace TALLENEX.Shared.Controls
{
    /// <summary>
    /// Home of the status reporting of the shared controls. The applications only name it in an
    /// alias (CopeLibrary.Notch.Centre.cs) and use none of its members, so it holds none.
    /// </summary>
    public static class StatusManager
    {
    }
}
