/*
 * Reports a brightness change once: it reads the shared changed flag and clears it, so later
 * checks return false until the flag is set again.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/BrightnessChange")]
public class BrightnessChangeDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool brightnessChanged = Brightness.BrightnessChangedValue;
        Brightness.BrightnessChangedValue = false;

        return brightnessChanged;
    }
}
