/*
 * Keeps one lazily created list of BuildFriend entries that always ends with entries built from 1
 * and 2. Each rebuild of the list sends ClientObserver.BuildFriend through ClientListener.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildManager
{
    private static BuildManager _instance;
    List<BuildFriend> FriendList = new List<BuildFriend>();



    private BuildManager() { Init(); }

    public static BuildManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The constructor runs Init, so the first read of Instance already sends the
                // notification.
                _instance = new BuildManager();
            }
            return _instance;
        }
    }


    void Init()
    {
        FriendList.Clear();
        BuildFriend f1 = new BuildFriend(1);
        BuildFriend f2 = new BuildFriend(2);
        FriendList.Add(f1);
        FriendList.Add(f2);
        CommonObject<ClientListener>.Object.Send(ClientObserver.BuildFriend);
    }


    public void SetFriendData(List<BuildFriend> DataList)
    {
        FriendList.Clear();
        // Incoming entries come first, so three entries give a FriendNum of 5.
        FriendList.AddRange(DataList);
        BuildFriend f1 = new BuildFriend(1);
        BuildFriend f2 = new BuildFriend(2);
        FriendList.Add(f1);
        FriendList.Add(f2);
        CommonObject<ClientListener>.Object.Send(ClientObserver.BuildFriend);

    }

    public int FriendNum { get { return FriendList.Count; } }
    /// <summary>
    /// Returns the live list, so changes made by callers alter this state without any notification.
    /// </summary>
    public List<BuildFriend> FriendData { get { return FriendList; } }

}
