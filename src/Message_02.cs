/*
 * Two-button message window: SetDialog stores the dialog, rebinds both buttons and fills the
 * title, text and captions, falling back to fixed captions when there is no table data. A button
 * press hides the window and then runs the matching command slot. Hiding is what ends the wait in
 * the MessageDialog queue. The back key only hides the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class Message_02 : MonoBehaviour, IMessageDialog
{
	public Text ic_Title;
	public Text ic_Context;
	public Text ic_Button_1;
	public Text ic_Button_2;
    MessageDialog _dialog;

	public void Click_1()
	{
        Command(0);
	}

    public void Click_2()
    {
        Command(1);
    }

    /// <summary>
    /// Index 0 is the left (cancel) button and 1 the right (confirm) button.
    /// </summary>
    private void Command(byte index)
    {
        // Hides the window before running the command, so a command that opens another dialog is
        // not held up by this one.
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
		// Removing before adding keeps the reused window at one listener, so a press runs its
		// command once.
		ic_Button_1.transform.parent.GetComponent<Button>().onClick.RemoveListener(Click_1);
		ic_Button_1.transform.parent.GetComponent<Button>().onClick.AddListener(Click_1);
		ic_Button_2.transform.parent.GetComponent<Button>().onClick.RemoveListener(Click_2);
		ic_Button_2.transform.parent.GetComponent<Button>().onClick.AddListener(Click_2);
		// A null dialog still rebinds the buttons but leaves the texts from the last use.
		if (dialog == null)
		{
			return;
		}
		R_Message data = dialog.Data;
		ic_Title.text = dialog.Title;
		ic_Context.text = dialog.Content;
		if (data == null)
		{
			ic_Button_1.text = "取消";
			ic_Button_2.text = "確認";
		}
		else
		{
            // Msg2 must hold at least two '｜'-separated captions, otherwise the second lookup
            // throws.
            string[] buttonContext = data.Msg2.Split(new char[] { '｜' });
			ic_Button_1.text = buttonContext[0];
			ic_Button_2.text = buttonContext[1];
		}
	}

    private void OnBackPressed()
    {
        gameObject.SetActive(false);
    }

}                                                                             // End class Message_02
