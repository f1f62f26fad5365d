/*
 * Shows a race selection window of twelve track thumbnails, a normal and a reverse variant for
 * each of six maps, and loads the chosen track from asset bundles. A click stores the bundle
 * prefix and scene name in the sharedBundle and level fields, starts DownloadSharedAndLevelAB and
 * disables the component. That coroutine runs three loaders in order: a general shared bundle, the
 * map's shared bundle and the level bundle. Each is fetched through the cache keyed by version
 * while progressText shows progress, and the last one switches scenes.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
[ExecuteInEditMode()]
public class SceneSelect : MonoBehaviour
{
	public Texture XSRS_L1_Normal;
	public Texture XSRS_L1_Reverse;
	public Texture XSRS_L2_Normal;
	public Texture XSRS_L2_Reverse;
	public Texture XSRS_L3_Normal;
	public Texture XSRS_L3_Reverse;
	public Texture XSRS_L4_Normal;
	public Texture XSRS_L4_Reverse;
	public Texture XSRS_L5_Normal;
	public Texture XSRS_L5_Reverse;
	public Texture XSRS_L6_Normal;
	public Texture XSRS_L6_Reverse;
	
	/// <summary>
	/// Thumbnails form a 4 by 3 grid inside the 700 by 380 window: columns at x 12, 184, 356 and
	/// 528 (172 apart), rows at y 45, 147 and 249 (102 apart), each 160 by 90.
	/// </summary>
	public Rect XSRS_L1_Normal_Rect = new Rect(12 ,45  , 160, 90);
	public Rect XSRS_L1_Reverse_Rect = new Rect(184 ,45  , 160, 90);
	public Rect XSRS_L2_Normal_Rect = new Rect(356 ,45  , 160, 90);
	public Rect XSRS_L2_Reverse_Rect = new Rect(528 ,45  , 160, 90);
	public Rect XSRS_L3_Normal_Rect = new Rect(12 ,147  , 160, 90);
	public Rect XSRS_L3_Reverse_Rect = new Rect(184 ,147  , 160, 90);
	public Rect XSRS_L4_Normal_Rect = new Rect(356 ,147  , 160, 90);
	public Rect XSRS_L4_Reverse_Rect = new Rect(528 ,147  , 160, 90);
	public Rect XSRS_L5_Normal_Rect = new Rect(12 ,249  , 160, 90);
	public Rect XSRS_L5_Reverse_Rect = new Rect(184 ,249  , 160, 90);
	public Rect XSRS_L6_Normal_Rect = new Rect(356 ,249  , 160, 90);
	public Rect XSRS_L6_Reverse_Rect = new Rect(528 ,249  , 160, 90);
	
	
	
	
	
	private bool window = true;
	
	public GUISkin guiSkin;
	
	public GUIText progressText;
	
	/// <summary>
	/// Passed as the cache version to every LoadFromCacheOrDownload; a bundle cached under another
	/// version number is fetched again.
	/// </summary>
	private int version = 1;
	/// <summary>
	/// Set by a thumbnail click and read later by DownloadSharedAndLevelAB; sharedBundle is read
	/// only after the general bundle has finished.
	/// </summary>
	private String sharedBundle ;
	private String level ;
	
	
  public virtual IEnumerator LoadOrDownload_General_SharedBundle () 
	{
		// first wait until the cache system is ready (see the loading proces)
		while (!Caching.ready) {
			yield return null;
		}
		WWW download = WWW.LoadFromCacheOrDownload ("http://www.studio-host.example/XSpeedRaceShift/XSRS_Sites/AB01_XSRS_General_SharedAssets.unity3d", version);
	
			progressText.text = string.Empty;
			// load and wait for the asset
			while(!download.isDone)
			{
				// progress runs from 0 to 1, so 0.5 shows "50 %", and the text is refreshed every
				// 0.2 s rather than every frame.
				int iPercentageLoaded = UnityScript.Lang.UnityBuiltins.parseInt(download.progress * 100);
				if(iPercentageLoaded == 0)
				progressText.text = ("LOADING ...");
				else
				progressText.text = ("LOADING ( 1 ... 2 )  " + iPercentageLoaded + " %");
				yield return new WaitForSeconds(0.2f);
			}
			
			yield return download;	
			// On error this loader only logs and ends; DownloadSharedAndLevelAB waits for it to
			// finish and still goes on to the next bundle.
			if (!String.IsNullOrEmpty (download.error)) {
				Debug.Log (download.error);
				yield break;
			}
			
			progressText.text = ("LOADING ...");
			AssetBundle general_shared_bundle = download.assetBundle;
	}
	
	public virtual IEnumerator LoadOrDownload_Level_SharedBundle(String sharedBundle) 
	{
		// first wait until the cache system is ready (see the loading proces)
		while (!Caching.ready) {
			yield return null;
		}
		// The file name is built from the map prefix, so each map has its own shared-assets
		// bundle.
		WWW download = WWW.LoadFromCacheOrDownload ("http://www.studio-host.example/XSpeedRaceShift/XSRS_Sites/AB01_"+sharedBundle+"_SharedAssets.unity3d", version);

		
			progressText.text = string.Empty;
			// load and wait for the asset
			while(!download.isDone)
			{
				int iPercentageLoaded = UnityScript.Lang.UnityBuiltins.parseInt(download.progress * 100);
				// "( 2 ... 2 )" marks the second of the two labelled stages; the level stage shows
				// only "LOADING ...".
				if(iPercentageLoaded == 0)
				progressText.text = ("LOADING ...");
				else
				progressText.text = ("LOADING ( 2 ... 2 )  " + iPercentageLoaded + " %");
				yield return new WaitForSeconds(0.2f);
			}
			
			yield return download;
			
			if (!String.IsNullOrEmpty (download.error)) {
				Debug.Log (download.error);
				yield break;
			}
			
			progressText.text = ("LOADING ...");
			AssetBundle shared_bundle = download.assetBundle;
	}
	public virtual IEnumerator LoadOrDownloadLevel(String level) 
	{
		// first wait until the cache system is ready (see the loading proces)
		while (!Caching.ready) {
			yield return null;
		}
		WWW download = WWW.LoadFromCacheOrDownload ("http://www.studio-host.example/XSpeedRaceShift/XSRS_Sites/AB01_Level_"+level+".unity3d", version);

		
			progressText.text = string.Empty;
			// load and wait for the asset
			while(!download.isDone)
			{
				int iPercentageLoaded = UnityScript.Lang.UnityBuiltins.parseInt(download.progress * 100);
				if(iPercentageLoaded == 0)
				progressText.text = ("LOADING ...");
				else
				progressText.text = ("LOADING ...");
				yield return new WaitForSeconds(0.2f);
			}
			
			yield return download;	
			// Even when the level bundle fails, the scene is loaded by name, which works only if a
			// scene of that name is otherwise available to the build.
			if (!String.IsNullOrEmpty (download.error)) {
				Debug.Log (download.error);
				progressText.text = ("LOADING ...");
				Application.LoadLevel(level);
				yield break;
			}
			
			progressText.text = ("LOADING ...");
			// The level bundle is loaded before LoadLevel so the scene it holds can be found by
			// name.
			AssetBundle bundle = download.assetBundle;
			Application.LoadLevel(level);
	}
	
	public virtual IEnumerator DownloadSharedAndLevelAB()
	{
		// Yielding on StartCoroutine waits for each loader, keeping the stages in order; the level
		// loader is started without waiting since it ends by changing scene.
		yield return StartCoroutine(LoadOrDownload_General_SharedBundle());
		yield return StartCoroutine(LoadOrDownload_Level_SharedBundle(sharedBundle));
		StartCoroutine(LoadOrDownloadLevel(level));
	}
  
	public virtual void OnGUI()
	{
		
		
		GUI.skin = guiSkin;
		// Window id 1 is drawn by WindowFunction on each GUI pass, centred on the screen.
		GUI.Window(1, new Rect(Screen.width / 2 - 350, Screen.height / 2 -190 , 700, 380), WindowFunction, "Select Race");	
		
	
		
		// Releasing the o key disables the component, which hides the window without loading
		// anything.
		if(Input.GetKeyUp("o"))
			{
			this.enabled = false;
		}
		
	}
	
	public virtual void WindowFunction (int windowID)
	{
		//ALL OPEN FROM START
		
		//MAP 1
		GUI.DrawTexture(XSRS_L1_Normal_Rect, XSRS_L1_Normal);
		// An empty-label button over each thumbnail makes the picture clickable; all twelve follow
		// this pattern with their own prefix and scene name.
		if(GUI.Button(XSRS_L1_Normal_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L1";
			level = "XSRS_L1_Normal";
			
			// The coroutine is started before disabling; coroutines keep running on a disabled
			// MonoBehaviour, so loading continues after the window disappears.
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		GUI.DrawTexture(XSRS_L1_Reverse_Rect, XSRS_L1_Reverse);
		if(GUI.Button(XSRS_L1_Reverse_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L1";
			level = "XSRS_L1_Reverse";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		//MAP 2
			GUI.DrawTexture(XSRS_L2_Normal_Rect, XSRS_L2_Normal);
		if(GUI.Button(XSRS_L2_Normal_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L2";
			level = "XSRS_L2_Normal";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		GUI.DrawTexture(XSRS_L2_Reverse_Rect, XSRS_L2_Reverse);
		if(GUI.Button(XSRS_L2_Reverse_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L2";
			level = "XSRS_L2_Reverse";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}
		
		//MAP 3
			GUI.DrawTexture(XSRS_L3_Normal_Rect, XSRS_L3_Normal);
		if(GUI.Button(XSRS_L3_Normal_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L3";
			level = "XSRS_L3_Normal";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		GUI.DrawTexture(XSRS_L3_Reverse_Rect, XSRS_L3_Reverse);
		if(GUI.Button(XSRS_L3_Reverse_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L3";
			level = "XSRS_L3_Reverse";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}
		
		//MAP 4
			GUI.DrawTexture(XSRS_L4_Normal_Rect, XSRS_L4_Normal);
		if(GUI.Button(XSRS_L4_Normal_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L4";
			level = "XSRS_L4_Normal";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		GUI.DrawTexture(XSRS_L4_Reverse_Rect, XSRS_L4_Reverse);
		if(GUI.Button(XSRS_L4_Reverse_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L4";
			level = "XSRS_L4_Reverse";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		//MAP 5
			GUI.DrawTexture(XSRS_L5_Normal_Rect, XSRS_L5_Normal);
		if(GUI.Button(XSRS_L5_Normal_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L5";
			level = "XSRS_L5_Normal";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		GUI.DrawTexture(XSRS_L5_Reverse_Rect, XSRS_L5_Reverse);
		if(GUI.Button(XSRS_L5_Reverse_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L5";
			level = "XSRS_L5_Reverse";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		//MAP 6
			GUI.DrawTexture(XSRS_L6_Normal_Rect, XSRS_L6_Normal);
		if(GUI.Button(XSRS_L6_Normal_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L6";
			level = "XSRS_L6_Normal";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		GUI.DrawTexture(XSRS_L6_Reverse_Rect, XSRS_L6_Reverse);
		if(GUI.Button(XSRS_L6_Reverse_Rect,String.Empty))
		{	
			sharedBundle = "XSRS_L6";
			level = "XSRS_L6_Reverse";
			StartCoroutine(DownloadSharedAndLevelAB());
			this.enabled = false;
		}	
		
		
		
	}
	
}
