/*
 * Stores the requested contact target and shows or hides ContactUI, fetching it from UIStation on
 * first open and reusing it afterwards.
 */
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine;
using MarchingBytes;

public class Contact
{
	private ContactUI _UI;
	private ContactTargets _target;

	public ContactTargets Target { get { return _target; } }

	public void OpenUI(ContactTargets target)
	{
		_target = target;
		if (!_UI)
		{
			_UI = UIStation.Class<ContactUI>();
		}
		_UI.Show();
	}

	public void CloseUI()
	{
		if (_UI)
		{
			_UI.Hide();
		}
	}
}
