namespace Solutions.VRBasics.Scripts
{
    /// <summary>
    /// Switch for the aim-assist areas that pull the pointer towards nearby targets. The UI-tweak
    /// scene flips it together with SmoothPointer.DisableSmoothness to compare the two.
    /// </summary>
    public static class AimAssistArea
    {
        public static bool AssistantsEnable { get; set; } = true;
    }
}
