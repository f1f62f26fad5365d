/*
 * Runs the first car-selection screen: each frame it moves the camera along the x axis to the car
 * picked with the arrow keys and enables the color or material script of that car only. OnEnable
 * restores the last saved choice, places the camera, derives the wrap-around limits and starts
 * ManageCarColorScripts. LateUpdate reads the keys; Left and Right change CarNum1 and
 * currentCamPos together, Return saves the choice and opens the menu, and Up hands control to
 * SelectCarToDrive2. Start does the same handover on its own when the saved choice is above 13.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SelectCarToDrive1 : MonoBehaviour
{
	public Transform[] LookObjects ;
	public Vector3 offset ;
	/// <summary>
	/// Index into LookObjects of the car on show; it is kept in step with currentCamPos (index
	/// times 10).
	/// </summary>
	private int CarNum1 = 0 ;
	private int MaxCar = 1 ;
	private Transform target ;
	public float damping = 1.0f ;
	private Transform myTransform ;
	private OrbitCamController orbitCamController ;
	private SelectCarToDrive2 selectCarToDrive2 ;
	/// <summary>
	/// Camera x position for the current car, with cars 10 units apart, so car 3 gives x = 30.
	/// </summary>
	private int currentCamPos = 0 ;
	private int currentCamMaxPos = 10 ;
	//----------------- Scripts --------------------- 
	public SelectMenuGUI selectMenuGUI ;
	public SceneSelect sceneSelect ;
	public RaceOptions raceOptions ;
	public EliminationOptions eliminationOptions ;
	//----------------- Car Body Gameobjects --------------------- 
	public GameObject astonBody ;
	private CarColorAston carColorAston ;
	public GameObject countachBody ;
	private CarColorCountach carColorCountach ;
	public GameObject ferrari360Body ;
	private CarColorFerrari360 carColorFerrari360 ;
	public GameObject mustangBody ;
	private CarColorMustang carColorMustang ;
	public GameObject gallardoBody ;
	private CarColorGallardo carColorGallardo ;
	public GameObject carreraBody ;
	private CarColorCarrera carColorCarrera ;
	public GameObject loganBody ;
	private CarColorLogan carColorLogan ;
	public GameObject shelbyBody ;
	private CarColorShelby carColorShelby ;
	public GameObject rebelBody ;
	private ChangeCarMat_Rebel carMaterial_Rebel ;
	public GameObject bullet350Body ;
	private ChangeCarMat_Bullet350 carMaterial_Bullet350 ;
	//----------------- 2D GUI --------------------- 
	public GUIText enterToSelect ;
	public GUISkin selCarSkin ;
	private int selectedCarPref ;
	private bool GameSettingsGUIEnabled ;
	
	#pragma warning disable  218, 162, 168 , 219
	
	public virtual void OnEnable ()
	{
		myTransform = transform ;
		// A saved value from 0 to 13 becomes CarNum1 below; any other value leaves CarNum1 as it
		// was, which is 0 on the first enable.
		selectedCarPref = PlayerPrefs.GetInt ("selectedCarPref", 0) ;
		orbitCamController = (OrbitCamController) this.gameObject.GetComponent (typeof (OrbitCamController)) ;
		selectCarToDrive2 = (SelectCarToDrive2) this.gameObject.GetComponent (typeof (SelectCarToDrive2)) ;
		carColorFerrari360 = (CarColorFerrari360) ferrari360Body.GetComponent (typeof (CarColorFerrari360)) ;
		carColorMustang = (CarColorMustang) mustangBody.GetComponent (typeof (CarColorMustang)) ;
		carColorGallardo = (CarColorGallardo) gallardoBody.GetComponent (typeof (CarColorGallardo)) ;
		carColorCarrera = (CarColorCarrera) carreraBody.GetComponent (typeof (CarColorCarrera)) ;
		carColorCountach = (CarColorCountach) countachBody.GetComponent (typeof (CarColorCountach)) ;
		carColorAston = (CarColorAston) astonBody.GetComponent (typeof (CarColorAston)) ;
		carColorLogan = (CarColorLogan) loganBody.GetComponent (typeof (CarColorLogan)) ;
		carColorShelby = (CarColorShelby) shelbyBody.GetComponent (typeof (CarColorShelby)) ;
		carMaterial_Rebel = (ChangeCarMat_Rebel) rebelBody.GetComponent (typeof (ChangeCarMat_Rebel)) ;
		carMaterial_Bullet350 = (ChangeCarMat_Bullet350) bullet350Body.GetComponent (typeof (ChangeCarMat_Bullet350)) ;
		
		if (selectedCarPref == 0)
		{
			CarNum1 = 0 ;
		}
		
		else if (selectedCarPref == 1)
		{
			CarNum1 = 1 ;
		}
		
		else if (selectedCarPref == 2)
		{
			CarNum1 = 2 ;
		}
		
		else if (selectedCarPref == 3)
		{
			CarNum1 = 3 ;
		}
		
		else if (selectedCarPref == 4)
		{
			CarNum1 = 4 ;
		}
		
		else if (selectedCarPref == 5)
		{
			CarNum1 = 5 ;
		}
		
		else if (selectedCarPref == 6)
		{
			CarNum1 = 6 ;
		}
		
		else if (selectedCarPref == 7)
		{
			CarNum1 = 7 ;
		}
		
		else if (selectedCarPref == 8)
		{
			CarNum1 = 8 ;
		}
		
		else if (selectedCarPref == 9)
		{
			CarNum1 = 9 ;
		}
		
		else if (selectedCarPref == 10)
		{
			CarNum1 = 10 ;
		}
		
		else if (selectedCarPref == 11)
		{
			CarNum1 = 11 ;
		}
		
		else if (selectedCarPref == 12)
		{
			CarNum1 = 12 ;
		}
		
		else if (selectedCarPref == 13)
		{
			CarNum1 = 13 ;
		}
		
		// The camera position is derived from the index, for example 5 * 10 = 50.
		currentCamPos = CarNum1 * 10 ;
		// Both wrap limits come from the array length; with 14 look objects MaxCar is 13 and
		// currentCamMaxPos is 130.
		MaxCar = LookObjects.Length - 1 ;
		currentCamMaxPos = MaxCar * 10 ;
		StartCoroutine (this.ManageCarColorScripts ()) ;
		
		if (rigidbody)
		{
			rigidbody.freezeRotation = true ;
		}
	}
	
	public virtual IEnumerator Start ()
	{
		// The half-second wait comes before the check, so a saved choice above 13 leaves this
		// screen shown for that time before it is disabled and SelectCarToDrive2 takes over.
		yield return new WaitForSeconds (0.5f) ;
		
		if (selectedCarPref > 13)
		{
			DisableCarColorScripts () ;
			ManageGuiScripts () ;
			selectCarToDrive2.enabled = true ;
			this.enabled = false ;
		}
	}
	//------ Disable Car Color Scripts --------- 
	public virtual void DisableCarColorScripts ()
	{
		carColorFerrari360.enabled = false ;
		carColorMustang.enabled = false ;
		carColorGallardo.enabled = false ;
		carColorCarrera.enabled = false ;
		carColorCountach.enabled = false ;
		carColorAston.enabled = false ;
		carColorLogan.enabled = false ;
		carColorShelby.enabled = false ;
		carMaterial_Rebel.enabled = false ;
		carMaterial_Bullet350.enabled = false ;
	}
	
	/// <summary>
	/// Indexes 0, 1, 6 and 11 have no script and only get everything disabled; each other index
	/// from 2 to 13 disables all, waits 0.1 s, then enables its own car's script. An index above 13
	/// matches no branch and changes nothing.
	/// </summary>
	public virtual IEnumerator ManageCarColorScripts ()
	{
		if (CarNum1 == 0)
		{
			DisableCarColorScripts () ;
		}
		
		else if (CarNum1 == 1)
		{
			DisableCarColorScripts () ;
		}
		
		else if (CarNum1 == 2)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorFerrari360.enabled = true ;
		}
		
		else if (CarNum1 == 3)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorMustang.enabled = true ;
		}
		
		else if (CarNum1 == 4)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorGallardo.enabled = true ;
		}
		
		else if (CarNum1 == 5)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorCarrera.enabled = true ;
		}
		
		else if (CarNum1 == 6)
		{
			DisableCarColorScripts () ;
		}
		
		else if (CarNum1 == 7)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorCountach.enabled = true ;
		}
		
		else if (CarNum1 == 8)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorAston.enabled = true ;
		}
		
		else if (CarNum1 == 9)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorLogan.enabled = true ;
		}
		
		else if (CarNum1 == 10)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carColorShelby.enabled = true ;
		}
		
		else if (CarNum1 == 11)
		{
			DisableCarColorScripts () ;
		}
		
		else if (CarNum1 == 12)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carMaterial_Rebel.enabled = true ;
		}
		
		else if (CarNum1 == 13)
		{
			DisableCarColorScripts () ;
			yield return new WaitForSeconds (0.1f) ;
			carMaterial_Bullet350.enabled = true ;
		}
	}
	
	public virtual void LateUpdate ()
	{
		target = LookObjects [CarNum1] ;
		
		// A new MoveFromToPosition coroutine is started every frame, from the camera's current
		// position to x = currentCamPos, height 1.8, z = -5, with 0.5 as its last argument.
		StartCoroutine (orbitCamController.MoveFromToPosition (myTransform.position, new Vector3 (currentCamPos, 1.8f, - 5), 0.5f)) ;
		
		//-----Change car Left/ Right ---- 
		if (Input.GetKeyUp (KeyCode.RightArrow))
		{
			this.SmoothLookAtNextCar () ;
		}
		
		if (Input.GetKeyUp (KeyCode.LeftArrow))
		{
			this.SmoothLookAtPreviousCar () ;
		}
		
		// Up performs the same handover as Start: color scripts off, menus closed,
		// SelectCarToDrive2 enabled and this script disabled.
		if (Input.GetKeyUp (KeyCode.UpArrow))
		{
			DisableCarColorScripts () ;
			ManageGuiScripts () ;
			selectCarToDrive2.enabled = true ;
			this.enabled = false ;
		}
		
		if (Input.GetKeyUp (KeyCode.Return))
		{
			DisableCarColorScripts () ;
			// The index is saved under the same key OnEnable reads, so the next enable starts on
			// this car.
			PlayerPrefs.SetInt ("selectedCarPref", CarNum1) ;
			selectMenuGUI.enabled = true ;
			enterToSelect.gameObject.SetActive (false) ;
		}
		
		// O toggles a flag: the first press disables the color scripts, and the next press
		// restarts ManageCarColorScripts for the current car.
		if (Input.GetKeyUp (KeyCode.O))
		{
			if (! GameSettingsGUIEnabled)
			{
				GameSettingsGUIEnabled = true ;
				DisableCarColorScripts () ;
			}
			
			else
			{
				GameSettingsGUIEnabled = false ;
				StartCoroutine (this.ManageCarColorScripts ()) ;
			}
		}
	}
	
	/// <summary>
	/// Closes the four menu scripts and shows the prompt again; car switching calls it, so changing
	/// car after Return has opened the menu goes back to the prompt.
	/// </summary>
	public virtual void ManageGuiScripts ()
	{
		selectMenuGUI.enabled = false ;
		sceneSelect.enabled = false ;
		raceOptions.enabled = false ;
		eliminationOptions.enabled = false ;
		enterToSelect.gameObject.SetActive (true) ;
	}
	
	public virtual void SmoothLookAtNextCar ()
	{
		// Wraps from the last index to 0, so the camera jumps back to x = 0.
		if (CarNum1 == MaxCar)
		{
			CarNum1 = 0 ;
			currentCamPos = 0 ;
		}
		
		else
		{
			CarNum1 ++ ;
			currentCamPos = CarNum1 * 10 ;
		}
		
		ManageGuiScripts () ;
		StartCoroutine (this.ManageCarColorScripts ()) ;
	}
	
	public virtual void SmoothLookAtPreviousCar ()
	{
		// Wraps from 0 to MaxCar; currentCamMaxPos equals MaxCar * 10, so the camera position
		// still matches the index.
		if (CarNum1 == 0)
		{
			CarNum1 = MaxCar ;
			currentCamPos = currentCamMaxPos ;
		}
		
		else
		{
			CarNum1 -- ;
			currentCamPos = CarNum1 * 10 ;
		}
		
		ManageGuiScripts () ;
		StartCoroutine (this.ManageCarColorScripts ()) ;
	}
	
	public virtual void Main ()
	{}
}
