/*
 * Shared input state: a controller-changed flag and a swipe callback that takes a bool.
 */
using UnityEngine;
using Solutions.ContentManaging.Models;
using Solutions.ContentManaging.Interfaces;

public static class InputEvents
{
    public static bool HasControllerChanged;

    public static UnityEngine.Events.UnityAction<bool> OnSwipeEvent;
}
