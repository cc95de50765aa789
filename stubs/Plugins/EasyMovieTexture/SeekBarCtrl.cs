// Stand-in for Easy Movie Texture (SeekBarCtrl sample): the movie seek bar; a drag only raises DragAction
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SeekBarCtrl : MonoBehaviour, IDragHandler
{
    public Action DragAction;
}
