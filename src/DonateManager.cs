/*
 * Holds the donor list received for a stage, sums every donor's CharmValue into TargetCharm and
 * sorts each donor's gifts. UpdataDonation replaces the list and recomputes the total. It then
 * sets IsReceive and opens the PersonalStage UI if that stage's message flag is also set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Debug = UnityEngine.Debug;



public class GiftData
{
	public R_Gift Gift;
	public uint Count;
}

public class DonationData
{
	public bool IsApplied;
	public int Rank;
	public string FBID;
	public uint CardID;
	public string NickName;
	public uint CharmValue;
	public List<GiftData> Gift = new List<GiftData>();
}

public class Donation
{
	List<DonationData> donationList = new List<DonationData>();
	uint targetCharm;

	public bool IsReceive; 

	public uint TargetCharm{get{return targetCharm;}}
	public List<DonationData> DonationList{ get{return donationList;} }


	public int DonationCount {
		get {
			return donationList.Count;
		}
	}


	/// <summary>
	/// Caps the count at 10, so a list of 14 donors yields 10 and a list of 3 yields 3. It rebuilds
	/// an empty list when InitValue has left it null.
	/// </summary>
	public int ManagerCount {
		get {
			if (donationList == null) {
				donationList = new List<DonationData>();
			}

			if (donationList.Count >= 10) {
				return 10;
			} else {
				return donationList.Count;
			}
			
		}
	}

	public void InitValue()
	{
		targetCharm = 0;
		targetCharm =0;
		donationList = null;
		IsReceive = false;
	}

	public void UpdataDonation(List<DonationData> list)
	{
		// Resetting first keeps targetCharm from adding onto the previous total.
		InitValue ();
		donationList = list;
		for (int i = 0; i < donationList.Count; i++) {
			targetCharm += donationList [i].CharmValue;
		}
		Debug.Log ("總魅力值" + targetCharm);
		SortGifts ();
		IsReceive = true;
		if (IsReceive && PersonalStage.Instance.isMessageReceived) {
			PersonalStage.Instance.OpenUI ();
		}
	}

	void SortGifts()
	{
		foreach(var data in donationList)
		{
			data.Gift.Sort(GiftSort);
		}
	}

	/// <summary>
	/// Kind 2 gifts sort ahead of all others, and within the same group higher Charm comes first,
	/// so Charm 50 precedes Charm 20.
	/// </summary>
	int GiftSort(GiftData data1, GiftData data2)
	{
		var isVip1 = data1.Gift.Kind == 2;
		var isVip2 = data2.Gift.Kind == 2;

		if (isVip1 && isVip2) {
			ushort c1 = data1.Gift.Charm;
			ushort c2 = data2.Gift.Charm;
			// Returns 0 when two Kind 2 gifts have equal Charm.
			if (c2 > c1) {
				return 1;
			} else if (c2 < c1) {
				return -1;
			}
			return 0;
		}
		if (isVip1 != isVip2) {
			if (isVip1) {
				return -1;
			}

			return 1;
		}
		//neither are VIP gift then comparing charm value
		return data2.Gift.Charm.CompareTo(data1.Gift.Charm);
	}

}
