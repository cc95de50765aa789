/*
 * Closes the live UI's emoji panel whenever a pointer press lands on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//聊天室滑動事件處理
public class LiveRoomPointerEvent : MonoBehaviour, IPointerDownHandler {
  #region UI Event
  public void OnPointerDown(PointerEventData eventData) {
    UIStation.Class<LiveUI>().CloseEmoji();
  }
  #endregion
}
