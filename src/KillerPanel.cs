/*
 * Shows a kill feed. Each NewKill clones a line prefab under this panel and fills the three
 * children of the line's first child: killer name, weapon image and victim name. It colors the
 * names by team outside DM mode, and each line destroys itself after three seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class KillerPanel : MonoBehaviour {

	public GameObject LinePrefab;
	public Image KillerWeapoon;
	/// <summary>
	/// Set in Start, so any call made before this panel's Start sees null.
	/// </summary>
	public static KillerPanel Instance{get;private set;}
	public List<GameObject> AllKillItems = new List<GameObject>();

	// Use this for initialization
	void Start () 
	{
		Instance = this;
	}

	public void NewKill (string Killed,string IDDeath,string Killer,string IDKiller,string Weapoon)
	{
		GameObject LineObj = Instantiate (LinePrefab);
		LineObj.transform.SetParent (transform.gameObject.transform,false);
		// For an ordinary kill, the killer goes in slot 0 and the victim in slot 2. For "Suicided"
		// the two names swap slots.
		if(Weapoon!="Suicided"){
		LineObj.transform.GetChild (0).gameObject.transform.GetChild (0).GetComponent<Text>().text = Killer;
		}
		else {LineObj.transform.GetChild (0).gameObject.transform.GetChild (2).GetComponent<Text>().text = Killer;}
		if(Weapoon!="Suicided"){
		LineObj.transform.GetChild (0).gameObject.transform.GetChild (2).GetComponent<Text>().text = Killed;
		}
		else {LineObj.transform.GetChild (0).gameObject.transform.GetChild (0).GetComponent<Text>().text = Killed;}
		// In DM mode the names keep the prefab's colors.
		if(GameInfo.GameMode=="DM"){}
		else {
			// "Terror" is colored red except in Infection mode, where that name keeps its prefab
			// color; "Contra" is colored blue in every team mode.
			if (IDKiller == "Terror"&&GameInfo.GameMode!="Infection") {
				LineObj.transform.GetChild (0).gameObject.transform.GetChild (0).GetComponent<Text>().color = Color.red;
			}
			else if (IDKiller == "Contra") {
				LineObj.transform.GetChild (0).gameObject.transform.GetChild (0).GetComponent<Text>().color = Color.blue;
			}
			if (IDDeath == "Terror"&&GameInfo.GameMode!="Infection") {
				LineObj.transform.GetChild (0).gameObject.transform.GetChild (2).GetComponent<Text>().color = Color.red;
			}
			else if (IDDeath == "Contra") {
				LineObj.transform.GetChild (0).gameObject.transform.GetChild (2).GetComponent<Text>().color = Color.blue;
			}

		}

		string AmmoTypeSprite=string.Empty;
		// The ammo sprite name GetWeapoonImage reports through its out parameter is not used here.
		LineObj.transform.GetChild (0).gameObject.transform.GetChild (1).gameObject.GetComponent<Image> ().sprite =
			GameInfo.Instance.GetWeapoonImage (Weapoon, out AmmoTypeSprite);
		Destroy (LineObj,3f);
	}
	/// <summary>
	/// Removes the oldest entry of AllKillItems; on an empty list the index access throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public void DeleteFirstKillerItem ()
	{
		Destroy (AllKillItems [0]);
		AllKillItems.RemoveAt (0);

	}
}
