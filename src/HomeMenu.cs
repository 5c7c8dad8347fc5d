/// <summary>
/// Home menu entries, with None and Cloud last; values follow declaration order.
/// </summary>
public enum HomeMenu
{
    Recommended,
    Pictures,
    Album,
    Stories,
    Storage,
    MoreInfo,
    None,
    Cloud
}
