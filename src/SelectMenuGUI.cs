/*
 * Draws RACE 50 pixels above and ELIMINATION 10 pixels below the middle of the screen; a click
 * enables the matching options screen and disables this menu.
 */
using UnityEngine;
using System;

[Serializable]
public class SelectMenuGUI : MonoBehaviour
{
	public GUISkin guiSkin;
	public RaceOptions raceOptions;
	public EliminationOptions eliminationOptions;
	
	public virtual void OnGUI ()
	{
		GUI.skin = guiSkin;
		
		if(GUI.Button(new Rect(Screen.width / 2 -100  , Screen.height / 2 -  50,200,40), "RACE"))
		{	
			raceOptions.enabled = true;
			this.enabled = false;
		}
		
		if(GUI.Button(new Rect(Screen.width / 2 -100  , Screen.height / 2 +  10,200,40), "ELIMINATION"))
		{	
			eliminationOptions.enabled = true;
			this.enabled = false;
		}
	}
}
