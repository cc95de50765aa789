/*
 * Opens and closes the EditSongUI, loads the condition table on first access, and applies a
 * set-master reply by marking one EditVideo entry as master.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditSong  {

	EditSongUI _ui;
	List<R_Condition> conditionList;

	public void OpenUI()
	{
		if (_ui == null) {
			_ui = UIStation.Class<EditSongUI>();
		}
		_ui.Show ();
		_ui.transform.SetAsLastSibling();
	}

	public void Close()
	{
		if (_ui != null) {
			_ui.Hide ();
		}
		_ui = null;
	}


	public List<R_Condition> ConditionList{
		get{ 
			if (conditionList == null) {
				conditionList = TableData.GetList<R_Condition>();
			}
			return conditionList;
		}
	}

	/// <summary>
	/// index is 1-based: index 2 marks EditVideo[1] as master and clears the flag on every other
	/// entry.
	/// </summary>
	public void Receive_SetMaster(byte index)
	{
		bool canSetMaster = index <= PersonalStage.Instance.EditVideo.Count;
		if(canSetMaster == false)
		{
			return;
		}

		var count = PersonalStage.Instance.EditVideo.Count;
		for(int i = 0; i < count; i++)
		{
			PersonalStage.Instance.EditVideo[i].IsMaster = (i == (index - 1));
		}

		if(_ui)
		{
			_ui.RefreshView ();
		}
		MessageDialog.Show (121);
	}

}
