/*
 * Holds the progress, icon and text references for one race rank row.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceRank : MonoBehaviour {

	public Image imageProgress;
	public Image imageRace;
	public Text textRank;
	public Text textRaceName;
	public Text textRaceStar;

	// Use this for initialization
	void Start () {
	}

	public void Refresh () {

	}

}
