/*
 * A coroutine moves this object from one point to another over time seconds, one step each frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OrbitCamController : MonoBehaviour
{
	public virtual IEnumerator MoveFromToPosition (Vector3 from, Vector3 to, float time)
	{
		float t = 0f ;
		
		while (t < 1f)
		{
			t += Time.deltaTime / time ;
			transform.position = Vector3.Lerp (from, to, t) ;
			yield return null ;
		}
	}
}
