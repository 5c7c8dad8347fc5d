/*
 * A component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class ScanServerClickDecision : MonoBehaviour
{
	void Start () {
		
	}
	
	void Update () {
		
	}
}
