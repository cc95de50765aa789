/*
 * Fills one scroll cell with a donor's rank, picture, nickname and charm value, read from the
 * shared Donation list.
 */
using UnityEngine;
using UnityEngine.UI;

public class DonateGridCallBack : MonoBehaviour {
	public Text Rank;
	public RawImage Pic;
	public Text Name;
	public Text Charm;

	DonationData donation;
	const int Message_135 = 135;

	void ScrollCellIndex(int idx)
	{
		if (CommonObject<Donation>.Object.DonationList.Count == 0) {
			return;
		}

		// Cell idx shows list entry idx + 3, so cell 0 shows the fourth entry.
		donation = CommonObject<Donation>.Object.DonationList [idx + 3];

		ImageManageExtension.LoadPersonalImage(Pic, donation.CardID ,donation.FBID);

		Name.text = donation.NickName;
		Charm.text = string.Format("{1} {0}" ,R_String.Get(Message_135), donation.CharmValue);
		Rank.text = donation.Rank.ToString ();
	}


}
