/*
 * Plain holder for a song entry's head image and texts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class FinalsBetSongData
{
    public GameObject ic_GameObject;
    public RawImage ic_Head;
    public Text ic_NickName;
    public Text ic_SongName;
}
