/*
 * Draws an ELIMINATION button 30 pixels below mid-screen; a click saves Elimination as
 * raceModePref, disables this screen and enables scene selection.
 */
using UnityEngine;
using System;

[Serializable]
public class EliminationOptions : MonoBehaviour
{
	public GUISkin gameSkin;
	public SceneSelect sceneSelect;
	
	public virtual void OnGUI ()
	{
		GUI.skin = gameSkin;
		
		//NEXT INPUT FOR ELIMINATION MODE
		if(GUI.Button(new Rect(Screen.width / 2 -100  , Screen.height / 2 +  30,200,40), "ELIMINATION"))
		{	
			PlayerPrefs.SetString("raceModePref", "Elimination");
			this.enabled = false;
			sceneSelect.enabled = true;
		}
	}
}
