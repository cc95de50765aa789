/*
 * On a PicRefresh message, shows the shared default head icon, then loads the given card's
 * personal image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderPic : MonoBehaviour {

	public RawImage Pic;
	private LeaderData leaderData;

	void Start () {
	
	}

	void Update () {
	
	}

	void PicRefresh(LeaderData data){
		leaderData = data;
		Pic.texture = null;
		Pic.texture =  CommonUI.ObjectInstance.HeadIcon.texture;
		Pic.LoadPersonalImage (leaderData.CardID,leaderData.FBID);	
	}

}
