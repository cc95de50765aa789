/*
 * Receives PicRefresh for a chat message, clears the old picture and loads the sender's image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LiveMsgHead : MonoBehaviour {

  public RawImage Pic;

  private TalkData talkData;
  private void PicRefresh(TalkData data) {
    talkData = data;
    Pic.texture = null;
    Pic.LoadPersonalImage(data.CardID, data.FBID);
  }
}
