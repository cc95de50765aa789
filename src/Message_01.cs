/*
 * Single-button dialog view. SetDialog fills the title, content and button label and binds the
 * click. A click hides the view, which ends MessageDialog's wait, and then runs command 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message_01 : MonoBehaviour, IMessageDialog
{
	public Text ic_Title;
	public Text ic_Context;
	public Text ic_Button_1;


    MessageDialog _dialog;

	public void Click_1()
	{
        Command(0);
	}

    private void Command(byte index)
    {
        // Hiding first releases the queue coroutine's wait; the command then runs in the same
        // frame.
        gameObject.SetActive(false);

        MessageDialog.DialogCommand[] allCommand = _dialog.Commands;
        if (allCommand != null && allCommand.Length > index && allCommand[index] != null)
        {
            allCommand[index]();
        }
    }

	void IMessageDialog.SetDialog(MessageDialog dialog)
	{
        _dialog = dialog;
		// The clone is reused for later dialogs, so removing before adding keeps exactly one click
		// listener.
		ic_Button_1.transform.parent.GetComponent<Button>().onClick.RemoveListener(Click_1);
		ic_Button_1.transform.parent.GetComponent<Button>().onClick.AddListener(Click_1);
		if (dialog == null)
		{
			return;
		}
		R_Message data = dialog.Data;
        ic_Title.text = dialog.Title;
        ic_Context.text = dialog.Content;
		if (data == null)
		{
			// Text-only dialogs have no table row, so the label falls back to a fixed text.
			ic_Button_1.text = "確認";
		}
		else
		{
            // Msg2 holds button labels separated by the full-width bar. Only the first label is
            // used.
            string[] buttonContext = data.Msg2.Split(new char[] { '｜' });
			ic_Button_1.text = buttonContext[0];
		}
	}

	/// <summary>
	/// Reached through the SendMessage in MessageDialog.OnBackPressed. It hides the view without
	/// running any command.
	/// </summary>
	private void OnBackPressed()
	{
		gameObject.SetActive(false);
	}

}                                                                                                                                                                                                                                             // End class Message_01
