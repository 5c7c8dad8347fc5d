using UnityEngine;

/// <summary>
/// Has no behaviour; it is a MonoBehaviour, not a CustomAnimation.
/// </summary>
public class SubtitleDisabledAnimation : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
