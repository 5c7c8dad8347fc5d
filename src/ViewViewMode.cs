/*
 * A View component whose Start and Update hooks run no code.
 */
using UnityEngine;

public class ViewViewMode : View
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
