/*
 * Each frame, shifts this object left of its starting local position by half the Atan2 angle of
 * its grandparent's world position.
 */
using UnityEngine;

public class AdjustOffset : MonoBehaviour {
	Transform etapa;	
	Vector3 originalPosition;

	void Start () {
		originalPosition = transform.localPosition;
		etapa = transform.parent.parent;
	}
	
	void Update () {
		
		float offset = Mathf.Atan2(etapa.position.x, etapa.position.y)/2;

		transform.localPosition = originalPosition - new Vector3(offset, 0,0);
	}
}
