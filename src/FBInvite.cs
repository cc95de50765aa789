/*
 * Keeps one lazily created FBInvite holding the IDs of invited friends, stored as one ID per line
 * in a file under the app's persistent data folder. The private constructor loads that file, so
 * the list is filled on first access to Instance. AddInvitedFriend appends an ID only if it is new
 * and then rewrites the whole file. Registered handlers receive the current list when a handler is
 * requested and again after each reload.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class FBInvite
{
	/// <summary>
	/// Created on first read of Instance.
	/// </summary>
	private static FBInvite _instance = null;

	private byte _numInvitedFriends = 0;

	//邀请过的Friends
	private List<string> _invitedFriendList = new List<string>();
	private Action<List<string>> _invitedFriendListReturnHandlers;

	private FBInvite()
	{
		LoadFromFile();
	}

	public static FBInvite Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new FBInvite();
			}
			return _instance;
		}
	}

	public byte NumInvitedFriends
	{
		get
		{
			return _numInvitedFriends;
		}
		set
		{
			_numInvitedFriends = value;
		}
	}

	public void RequestInvitedFriends(Action<List<string>> handler)
	{
		// Removing first keeps the same handler from being added twice, and removing one that was
		// never added does nothing.
		_invitedFriendListReturnHandlers -= handler;
		_invitedFriendListReturnHandlers += handler;
		// All registered handlers are called here, not only the new one.
		if (_invitedFriendListReturnHandlers != null)
		{
			_invitedFriendListReturnHandlers(_invitedFriendList);
		}
	}

	public void AddInvitedFriend(string fbID)
	{
		if (_invitedFriendList.Contains(fbID) == false)
		{
			_invitedFriendList.Add(fbID);
		}
		// The file is rewritten even when the ID was already in the list.
		SaveToFile();
	}

	#region data本地化
	private const string _dataName = "InvitedFBFriends";
	public bool IsDebugVersion = false;

	private string FilePath
	{
		get
		{
			// The folder path ends with "dat/", so FullFilePath can append the name directly.
			return Path.Combine(UnityEngine.Application.persistentDataPath, "dat/");
		}
	}
	private string FullFilePath
	{
		get
		{
			return FilePath + _dataName;
		}
	}

	public void SaveToFile()
	{
		CFile.CreateDirectory(FilePath);
		FileInfo dataFile = new FileInfo(FullFilePath);
		if (dataFile.Exists == true)
		{
			// Deleting first makes CreateText start from an empty file.
			dataFile.Delete();
		}
		using (StreamWriter sw = dataFile.CreateText())
		{
			foreach (string id in _invitedFriendList)
			{
				sw.WriteLine(id);
			}
		}
	}

	/// <summary>
	/// Load Data from File
	/// </summary>
	public void LoadFromFile()
	{
		// Clearing first makes a reload replace the list; if the file is missing, the list stays
		// empty.
		_invitedFriendList.Clear();
		FileInfo dataFile = new FileInfo(FullFilePath);
		if (dataFile.Exists == false)
		{
			return;
		}
		using (StreamReader sr = dataFile.OpenText())
		{
			while (sr.EndOfStream == false)
			{
				_invitedFriendList.Add(sr.ReadLine());
			}
		}
		// When called from the constructor, no handler is registered yet.
		if (_invitedFriendListReturnHandlers != null)
		{
			_invitedFriendListReturnHandlers(_invitedFriendList);
		}
	}

	///删除本地档案
	public void RemoveRecord()
	{
		FileInfo dataFile = new FileInfo(FullFilePath);
		if (dataFile.Exists == true)
		{
			dataFile.Delete();
		}
	}

	#endregion    
}
