/*
 * An empty subclass, so every input comes from InputBase's mouse-based defaults.
 */
using Solutions.InputManager.Scripts;
using Solutions.InputManager.Utils;
using UnityEngine;

namespace Solutions.InputManager.InputSource
{
    public class DaydreamControllerInput : InputBase
    {

    }
}
