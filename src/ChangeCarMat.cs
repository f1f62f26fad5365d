/*
 * Each C release swaps in the next material, wrapping back to the first, and saves its index under
 * the class name.
 */
using UnityEngine;

[System.Serializable]
public class ChangeCarMat : MonoBehaviour
{
	public Material[] materials ;
	private int materialIndex = 0 ;
	
	public virtual void Update ()
	{
		if (Input.GetKeyUp (KeyCode.C))
		{
			materialIndex = (materialIndex + 1) % materials.Length ;
			renderer.material = materials [materialIndex] ;
			PlayerPrefs.SetInt (GetType ().Name, materialIndex) ;
		}
	}
}
