/*
 * Wires the building screen into the UI controller. Create caches the prefab's UI_Building and
 * hooks show and hide, and while the form is shown each BuildFriend notification rebuilds the
 * friend bar through ResetFriend.
 */
using System;
using UnityEngine;
/// <summary>
/// Common UI.
/// </summary>
public class BuildingUI : UIController , IGameListener
{
	public	UI_Building	_building;

	#region implemented abstract members of UIController

	protected override void Create ()
	{
		_building = PrefabObject.GetComponent<UI_Building> ();
		EventHandler.OnShowForm = OnShowForm;
		EventHandler.OnHideForm  = OnHideForm;
	}
	//-----
	void OnShowForm()
	{
		CommonObject<ClientListener>.Object.AddListener(this, ClientObserver.BuildFriend );
	}
	//-----
	void OnHideForm()
	{
		CommonObject<ClientListener>.Object.RemoveListener(this, ClientObserver.BuildFriend );
		
	}
	#endregion

	#region IGameListener implementation

	void IGameListener.OnMessage (int observer)
	{
		switch( observer )
		{
		case  (int)ClientObserver.BuildFriend:
			_building.ResetFriend();
			break;
		}

	}


	#endregion
}
