/*
 * Receives PicRefresh from a list row, clears the old picture, then loads the person's image by
 * CardID and FBID.
 */
using UnityEngine;
using UnityEngine.UI;

//聊天室列表大頭貼
public class LiveListPic : MonoBehaviour {
  public RawImage Pic;

  private LiveListData liveListData;
  private void PicRefresh(LiveListData data) {
    liveListData = data;
    Pic.texture = null;
    Pic.LoadPersonalImage(liveListData.CardID, liveListData.FBID);
  }
}
