/*
 * On creation, takes the ContactWidget from the prefab and starts it through the ICInterface cast.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContactUI : UIController
{
	public ContactWidget widget;

	protected override void Create()
	{
		widget = this.PrefabObject.GetComponent<ContactWidget>();
		((ICInterface)widget).InitComplete();
	}
}
