/*
 * Plain data holders shaped like Facebook Graph responses: a friend list with a paging cursor,
 * each friend's picture data, a page with previous and next links, and an app request. None of
 * them has any logic.
 */
using UnityEngine;

public class FBPage
{
    public string next;
}

public class FBFriend
{
    public string name;
    public string id;
    public ushort stage;
    public FBPictire picture;
}
public class FBPictire
{
    public PictireData data
    {
        get;
        set;
    }
}

public class PictireData
{
    public string url
    {
        get;
        set;
    }

    public bool is_silhouette
    {
        get;
        set;
    }
}

public class FB_Friends
{
    public FBFriend[] data;
    public FBPage paging;
}


public class FBPage2
{
    public string previous;
    public string next;
}


public class FB_AppRequest
{
    public string to;
    public string request;
}
