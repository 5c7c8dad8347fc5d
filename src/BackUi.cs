/// <summary>
/// Holds one shared click flag and an enum with two states, Home and Back.
/// </summary>
public static class BackUi
{
    public static bool Clicked;

    public enum State
    {
        Home,
        Back
    }
}
