/*
 * Places tutorialObject at target's world position shifted by offsetX and offsetY, keeping its own
 * z; nothing happens without a target.
 */
using UnityEngine;

[System.Serializable]
public class TutorialObject
{
	public GameObject  tutorialObject;
	public GameObject  target;
	public Vector3     currentSizeCashe;
	public float       offsetX;
	public float       offsetY;

	public void UpdatePosition()
	{
		if (target == null) {
			return;
		}
		Vector3 pos = target.transform.position;
		pos.x += offsetX;
		pos.y += offsetY;
		pos.z = tutorialObject.transform.position.z;

		tutorialObject.transform.position = pos;
	}
}
