/*
 * Each frame, copies the original's pose reflected through the y = 0 plane, flipping height and
 * mirroring rotation.
 */
using UnityEngine;

public class Mirror : MonoBehaviour
{
	public Transform original;

	void Update ()
	{
		transform.position = new Vector3 (original.position.x, -original.position.y, original.position.z);
		transform.rotation = new Quaternion(original.rotation.x, original.rotation.y * -1f, original.rotation.z, original.rotation.w * -1f);
	}
}
