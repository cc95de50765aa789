/*
 * Closes the chat room view dialog whenever a pointer is pressed on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChatRoomPointerEvent : MonoBehaviour , IPointerDownHandler
{
  public ChatRoomUI _view;

  public void OnPointerDown(PointerEventData eventData)
  {
    ChatRoom.Instance.CloseViewDialog();
  }
}
