/*
 * Lets the player pick car class, opponent count and lap count with three toolbars, and stores
 * each choice as its toolbar index in PlayerPrefs. Start restores the indices and OnGUI writes
 * them back when they change. The RACE button records the race mode, then disables this menu and
 * enables the SceneSelect component, which takes over the screen. With ExecuteInEditMode, OnGUI
 * also draws in the editor.
 */
using UnityEngine;
using System;

[Serializable]
[ExecuteInEditMode()]
public class RaceOptions : MonoBehaviour
{
	public GUISkin gameSkin;
	public GUISkin guiSkin2;
	public SceneSelect sceneSelect;
	
	/// <summary>
	/// The saved int is the toolbar index, not the label, so difficultyPrefs 2 selects "B"; the
	/// same holds for opponents and laps.
	/// </summary>
	private int toolbarInt ;
	private string[] toolbarStrings = new string[]{"D","C","B","A"};
	private int difficultyPrefs;
	private int opponentsInt ;
	private string[] opponentsStrings = new string[]{"1","3","5","7"};
	private int opponentsPrefs;
	private int lapsInt ;
	private string[] lapsStrings = new string[]{"2","4","6","8","10"};
	private int lapsPrefs;
	

  
	public virtual void Start ()
	{
		//JANGAN USIK INI, SOAL DIFFICULTY
		
		
		difficultyPrefs = PlayerPrefs.GetInt("difficultyPrefs", 0);
		
		// Only saved values within the array's range are copied; any other value leaves the index
		// at 0, the field default.
		if(difficultyPrefs == 0)
		toolbarInt = 0;
			
			else if(difficultyPrefs == 1)
		toolbarInt = 1;
		
			else if(difficultyPrefs == 2)
		toolbarInt = 2;
		
			else if(difficultyPrefs == 3)
		toolbarInt = 3;

// With nothing saved yet, the default 3 selects the "7" button.
opponentsPrefs = PlayerPrefs.GetInt("opponentsPrefs", 3);
		if(opponentsPrefs == 0)
		opponentsInt = 0;
			
			else if(opponentsPrefs == 1)
		opponentsInt = 1;
		
			else if(opponentsPrefs == 2)
		opponentsInt = 2;
		
			else if(opponentsPrefs == 3)
		opponentsInt = 3;


			lapsPrefs = PlayerPrefs.GetInt("lapsPrefs", 0);
		if(lapsPrefs == 0)
		lapsInt = 0;
			
			else if(lapsPrefs == 1)
		lapsInt = 1;
		
			else if(lapsPrefs == 2)
		lapsInt = 2;
		
			else if(lapsPrefs == 3)
		lapsInt = 3;
		
			else if(lapsPrefs == 4)
		lapsInt = 4;


	}
	
	/// <summary>
	/// All rows are centred on the screen: labels at x offset -240, 300-pixel toolbars at -100, and
	/// rows 60 pixels apart.
	/// </summary>
	public virtual void OnGUI ()
	{
		GUI.skin = guiSkin2;
		
		GUI.Label(new Rect(Screen.width / 2 - 240 , Screen.height / 2 - 149,120,60), "Cars Class");
		toolbarInt = GUI.Toolbar(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 150,300,30), toolbarInt, toolbarStrings);
		// GUI.changed stays set for the rest of this OnGUI call, so a change here also makes the
		// opponents and laps blocks below rewrite their current index.
		if(GUI.changed)
			{
			if(toolbarInt == 0)
			PlayerPrefs.SetInt("difficultyPrefs", 0);
		
			else if(toolbarInt == 1)
			PlayerPrefs.SetInt("difficultyPrefs", 1);
		
			else if(toolbarInt == 2)
			PlayerPrefs.SetInt("difficultyPrefs", 2);
		
			else if(toolbarInt == 3)
			PlayerPrefs.SetInt("difficultyPrefs", 3);
		}

GUI.Label(new Rect(Screen.width / 2 - 240 , Screen.height / 2 - 89,120,60), "Opponents");
		opponentsInt = GUI.Toolbar(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 90,300,30), opponentsInt, opponentsStrings);
		if(GUI.changed)
			{
			if(opponentsInt == 0)
			PlayerPrefs.SetInt("opponentsPrefs", 0);
		
			else if(opponentsInt == 1)
			PlayerPrefs.SetInt("opponentsPrefs", 1);
		
			else if(opponentsInt == 2)
			PlayerPrefs.SetInt("opponentsPrefs", 2);
		
			else if(opponentsInt == 3)
			PlayerPrefs.SetInt("opponentsPrefs", 3);
		}


GUI.Label(new Rect(Screen.width / 2 - 240 , Screen.height / 2 - 29,120,60), "Laps");
		lapsInt = GUI.Toolbar(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 30,300,30), lapsInt, lapsStrings);
		if(GUI.changed)
			{
			if(lapsInt == 0)
			PlayerPrefs.SetInt("lapsPrefs", 0);
		
			else if(lapsInt == 1)
			PlayerPrefs.SetInt("lapsPrefs", 1);
		
			else if(lapsInt == 2)
			PlayerPrefs.SetInt("lapsPrefs", 2);
		
			else if(lapsInt == 3)
			PlayerPrefs.SetInt("lapsPrefs", 3);
		
			else if(lapsInt == 4)
			PlayerPrefs.SetInt("lapsPrefs", 4);
		}
		

		//MORE GAMES
				if(GUI.Button(new Rect(Screen.width / 2 -100  , Screen.height / 2 +  90,200,40), "MORE GAMES"))
		{	
			Application.OpenURL("http://www.studio-host.example/");
		}
		
		

		
		

//GO SCENE
		GUI.skin = gameSkin;
		
		//NEXT INPUT FOR RACE MODE
		if(GUI.Button(new Rect(Screen.width / 2 -100  , Screen.height / 2 +  30,200,40), "RACE"))
		{	
			PlayerPrefs.SetString("raceModePref", "Race");
			// Disabling this stops its OnGUI from drawing, so only SceneSelect's window remains;
			// sceneSelect must be assigned in the inspector.
			this.enabled = false;
			sceneSelect.enabled = true;
		}
		

	
	}
	
}
