/*
 * Spins this object about Z one degree per frame, wrapping after 360.
 */
using UnityEngine;

public class RotateBgScript : MonoBehaviour {
	private float r=0;
	void Update () {				
		if(r>360)
		{
			r=0;
		}
		r++;
		gameObject.transform.rotation=Quaternion.Euler(new Vector3(0, 0, r));
	}
}
