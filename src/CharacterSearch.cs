/*
 * Keeps the state of the player search screen: a list of search results, a list of Facebook
 * friends, and the search type of the last reply. OpenUI and CloseUI clear both lists and show or
 * hide the CharacterSearchUI, which is created only once through UIStation. A search trims the
 * input, fills the shared GetSearch packet and sends it through PlayerControl. Response then
 * copies the packet's items and search type into this object and asks the UI to redraw. An ID that
 * does not parse to a nonzero number never reaches the network; it is answered at once with an
 * empty result.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// One row in either list. Friend rows set only FacebookUserID and AliasName, while search rows are
/// the packet's own items.
/// </summary>
public class CharacterSearchItem
{
    public bool IsApplied;
    public string FacebookUserID;
    public uint CardID;
    public string AliasName;
    public string SongName;
}
public class CharacterSearch
{
    #region ERROR_CODE
    /// <summary>
    /// Message shown when the trimmed input is empty.
    /// </summary>
    private const ushort MESSAGE_161 = 161;
    private const ushort MESSAGE_162 = 162;
    #endregion

    public List<CharacterSearchItem> Items
    {
        get { return _items; }
    }
    public List<CharacterSearchItem> Friends
    {
        get { return _friends; }
    }
    public CharacterSearchType SearchType
    {
        get { return _SearchType; }
    }

    private CharacterSearchType _SearchType;

    private CharacterSearchUI _UI;

    private List<CharacterSearchItem> _items = new List<CharacterSearchItem>();
    private List<CharacterSearchItem> _friends = new List<CharacterSearchItem>();

    public void OpenUI()
    {
        _items.Clear();
        _friends.Clear();
        if (!_UI) _UI = UIStation.Class<CharacterSearchUI>();
        _UI.Show();
    }
    public void CloseUI()
    {
        _items.Clear();
        _friends.Clear();
        if (_UI) _UI.Hide();
    }

    public void InitializeFriends()
    {
        _friends.Clear();
        // With no friend data loaded, Friends stays empty, so the friend page shows its empty
        // text.
        if (FacebookClient.FacebookFriendList == null ||
            FacebookClient.FacebookFriendList.data == null ||
            FacebookClient.FacebookFriendList.data.Length == 0)
        {
            return;
        }
        var facebookFriendList = FacebookClient.FacebookFriendList.data;
        var items = new CharacterSearchItem[facebookFriendList.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new CharacterSearchItem();
            items[i].FacebookUserID = facebookFriendList[i].id;
            items[i].AliasName = facebookFriendList[i].name;
        }
        _friends.AddRange(items);
    }

    public void SendCommand_Search(CharacterSearchType searchType, string input)
    {
        input = input.Trim();
        if (string.IsNullOrEmpty(input))
        {
            MessageDialog.Show(MESSAGE_161);
            return;
        }
        uint cardID = 0;
        string aliasName = null;
        string songName = null;
        switch (searchType)
        {
            case CharacterSearchType.ID:
                try
                {
                    cardID = uint.Parse(input);
                }
                catch { }
                // A non-numeric, out-of-range or zero input such as "abc" or "0" leaves cardID at
                // 0, so it gets a local empty reply.
                if (cardID == 0)
                {
                    DirectSearch0();
                    return;
                }
                break;
            case CharacterSearchType.AliasName:
                aliasName = input;
                break;
            case CharacterSearchType.SongName:
                songName = input;
                break;
        }
        Send_GetSearch(cardID, aliasName, songName);
    }
    private void DirectSearch0()
    {
        var items = new CharacterSearchItem[0];
        var msg = CommonObject<Packet_Character>.Object.GetSearch;
        msg.Items = items;
        Response();
    }
    public void Send_GetSearch(uint cardID, string aliasName, string songName)
    {
        var msg = CommonObject<Packet_Character>.Object.GetSearch;
        msg.CardID = cardID;
        msg.AliasName = aliasName;
        msg.SongName = songName;
        // Card ID and alias share one send call, and song names use a separate one. When all three
        // are empty, nothing is sent.
        if (cardID > 0)
        {
            PlayerControl.CurrentControl.Send_Character_GetSearch();
        }
        else if (!string.IsNullOrEmpty(aliasName))
        {
            PlayerControl.CurrentControl.Send_Character_GetSearch();
        }
        else if (!string.IsNullOrEmpty(songName))
        {
            PlayerControl.CurrentControl.Send_Character_GetSearch_SongName();
        }
    }
    public void Response()
    {
        // A reply is dropped if the UI was never created or has been destroyed.
        if (!_UI) return;
        var msg = CommonObject<Packet_Character>.Object.GetSearch;
        _SearchType = msg.SearchType;
        _items.Clear();
        _items.AddRange(msg.Items);
        _UI.UpdateSearchResult();
    }
}
