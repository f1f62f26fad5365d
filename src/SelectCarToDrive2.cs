/*
 * Lets the arrow keys browse the second row of cars, which start at index 14 in the saved choice.
 * Every LateUpdate starts a camera move toward x = index × 10; Right and Left wrap the index and
 * call SelectCarToDrive1.ManageGuiScripts, Down hands control back to SelectCarToDrive1, and
 * Return saves 14 plus the index and enables the menu. OrbitCamController and SelectCarToDrive1
 * must sit on the same object as this script.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelectCarToDrive2 : MonoBehaviour
{
	public Transform[] LookObjects ;
	private int CarNum2 = 0 ;
	private int MaxCar = 1 ;
	private Transform myTransform ;
	private OrbitCamController orbitCamController ;
	private SelectCarToDrive1 selectCarToDrive1 ;
	private int currentCamPos = 0 ;
	//----------------- Scripts --------------------- 
	public SelectMenuGUI selectMenuGUI ;
	//----------------- 2D GUI --------------------- 
	public GUIText enterToSelect ;
	private int selectedCarPref ;
	
	public virtual void OnEnable ()
	{
		myTransform = transform ;
		selectedCarPref = PlayerPrefs.GetInt ("selectedCarPref", 0) ;
		orbitCamController = (OrbitCamController) this.gameObject.GetComponent (typeof (OrbitCamController)) ;
		selectCarToDrive1 = (SelectCarToDrive1) this.gameObject.GetComponent (typeof (SelectCarToDrive1)) ;
		
		// A saved car above 13 belongs to this row: 15 gives index 1 and camera x 10; any lower
		// value starts at 0.
		if (selectedCarPref > 13)
		{
			CarNum2 = selectedCarPref - 14 ;
		}
		
		else
		{
			CarNum2 = 0 ;
		}
		
		currentCamPos = CarNum2 * 10 ;
		MaxCar = LookObjects.Length - 1 ;
	}
	
	public virtual void LateUpdate ()
	{
		StartCoroutine (orbitCamController.MoveFromToPosition (myTransform.position, new Vector3 (currentCamPos, 1.8f, 5), 0.5f)) ;
		
		//-----Change car Left/ Right ---- 
		if (Input.GetKeyUp (KeyCode.RightArrow))
		{
			CarNum2 = CarNum2 == MaxCar ? 0 : CarNum2 + 1 ;
			currentCamPos = CarNum2 * 10 ;
			selectCarToDrive1.ManageGuiScripts () ;
		}
		
		if (Input.GetKeyUp (KeyCode.LeftArrow))
		{
			CarNum2 = CarNum2 == 0 ? MaxCar : CarNum2 - 1 ;
			currentCamPos = CarNum2 * 10 ;
			selectCarToDrive1.ManageGuiScripts () ;
		}
		
		if (Input.GetKeyUp (KeyCode.DownArrow))
		{
			selectCarToDrive1.enabled = true ;
			this.enabled = false ;
		}
		
		if (Input.GetKeyUp (KeyCode.Return))
		{
			PlayerPrefs.SetInt ("selectedCarPref", 14 + CarNum2) ;
			selectMenuGUI.enabled = true ;
			enterToSelect.gameObject.SetActive (false) ;
		}
	}
}
