/// <summary>
/// A single static flag marking whether loading is in progress.
/// </summary>
public static class Loading
{
    public static bool Executing;
}
