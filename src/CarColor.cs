/*
 * Each C release advances the index, wrapping, recolours the material and saves the index under
 * the class name.
 */
using UnityEngine;

[System.Serializable]
public class CarColor : MonoBehaviour
{
	public Color[] colors ;
	private int colorIndex = 0 ;
	
	public virtual void Update ()
	{
		if (Input.GetKeyUp (KeyCode.C))
		{
			colorIndex = (colorIndex + 1) % colors.Length ;
			renderer.material.color = colors [colorIndex] ;
			PlayerPrefs.SetInt (GetType ().Name, colorIndex) ;
		}
	}
}
