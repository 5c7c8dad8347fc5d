/// <summary>
/// A single static flag marking whether a reorientation is in progress.
/// </summary>
public static class Reorient
{
    public static bool Executing;
}
