/*
 * Fills a contact form whose question list depends on the Contact target. On submit, it opens a
 * mailto link to the service address and then closes the contact UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class ContactWidget : IC
{
	[Header("Title Bar")]
	public Button ic_Return;
	public Button ic_Shop;
	public Button ic_GooJia;

	[Header("內容頁面")]
	public Text ic_Explanation;
	public Dropdown ic_Question;
	public InputField ic_Email;
	public InputField ic_Name;
	public InputField ic_Content;
	public Button ic_Submit;

	private Contact _contact;

	protected override void InitComplete()
	{
		_contact = CommonObject<Contact>.Object;

		ic_Return.onClick.AddListener(() =>
		{
			CommonObject<MailBox>.Object.CloseUI();
		});

		ic_Submit.onClick.AddListener(() =>
		{
			GotoNextStep();
			_contact.CloseUI();
		});

		UpdateUI();
	}

	private void UpdateUI()
	{
		// Both targets share explanation 201; only the option list differs. It is built from a
		// newline-separated string, with the first option preselected.
		if (_contact.Target == ContactTargets.需要幫忙)
		{
			ic_Explanation.text = R_String.Get(201);
			ic_Question.ClearOptions();
			ic_Question.AddOptions(new List<string>(R_String.Get(202).Split('\n')));
			ic_Question.value = 0;
		}
		else
		{
			ic_Explanation.text = R_String.Get(201);
			ic_Question.ClearOptions();
			ic_Question.AddOptions(new List<string>(R_String.Get(203).Split('\n')));
			ic_Question.value = 0;
		}
	}

	// 表單以郵件寄給客服
	private void GotoNextStep()
	{
		string subject = EscapeUri(ic_Question.options[ic_Question.value].text);
		string body = EscapeUri(ic_Name.text + "\n" + ic_Email.text + "\n" + ic_Content.text);
		Application.OpenURL("mailto:" + GlobalConst.SERVICE_MAIL + "?subject=" + subject + "&body=" + body);
	}


	private string EscapeUri(string s)
	{
		// EscapeURL encodes spaces as '+' and a literal plus as %2B, so this replace only turns
		// spaces into %20, which mail clients read as spaces in a mailto link.
		return WWW.EscapeURL(s).Replace("+", "%20");
	}
}
