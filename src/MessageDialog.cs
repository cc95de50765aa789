/*
 * Queues and shows message dialogs through the shared UI_Message view, reusing MessageDialog
 * objects from an idle pool. The Show overloads and the shortcut methods fill a pooled instance,
 * either from a table row or from plain strings, and pass it to OpenDialog. OpenDialog picks a
 * coroutine by kind: Warning goes to a single reconnect slot, FloatText to its own queue, and
 * every other kind to the main queue. A queue coroutine keeps running only for the first entry;
 * later entries are appended and picked up by that running loop. The loop waits until the view's
 * active object is hidden, returns the finished dialog to the pool, and pauses 0.3 seconds before
 * showing the next one. UI must be assigned before any Show call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 顯示訊息控制器
/// </summary>
public class MessageDialog
{

    /// <summary>
    /// 對話框按鈕指令
    /// </summary>
    public delegate void DialogCommand();

    #region 變數
    /// <summary>
    /// Main queue. Index 0 is the dialog on screen, and a non-empty queue keeps the back mask on.
    /// </summary>
    private static List<MessageDialog> _allShowDialog = new List<MessageDialog>();
    /// <summary>
    /// Finished dialogs waiting for reuse by GetIdleDialog. A dropped duplicate quit dialog also
    /// lands here.
    /// </summary>
    private static List<MessageDialog> _allIdleDialog = new List<MessageDialog>();
    /// <summary>
    /// Float texts have their own queue, so they never wait behind modal dialogs in the main queue.
    /// </summary>
    private static List<MessageDialog> _allShowFloatTextDialog = new List<MessageDialog>();
    private uint _id;
    private string _title;
    private string _content;
    private R_Message _data;
    /// <summary>
    /// Button callbacks in order. Show fills slots 0 to 2, and Message_01 runs slot 0 from its
    /// single button.
    /// </summary>
    private MessageDialog.DialogCommand[] _commands = new MessageDialog.DialogCommand[3];
    private MessageDialogKind _uiKind;
    /// <summary>
    /// Index into UI_Message's layer parents. SetParams sets it to the UIKind number; the quit and
    /// reconnect shortcuts use 7 and 6.
    /// </summary>
    private int _layer;

    public MessageDialog()
    {
    }

    /// <summary>
    /// Assigned in MessageUI.Create. Every display path dereferences it.
    /// </summary>
    public static UI_Message UI;
    #endregion

    #region 取值
    /// <summary>
    /// 取得揭示代號
    /// </summary>
    public uint ID
    {
        get { return _id; }
    }

    /// <summary>
    /// 取得揭示內容
    /// </summary>
    public string Content
    {
        get { return _content; }
    }

    /// <summary>
    /// 取得揭示標題
    /// </summary>
    public string Title
    {
        get { return _title; }
    }

    /// <summary>
    /// 取得揭示資料
    /// </summary>
    public R_Message Data
    {
        get { return _data; }
    }

    /// <summary>
    /// 取得選項列表
    /// </summary>
    public MessageDialog.DialogCommand[] Commands
    {
        get { return _commands; }
    }

    /// <summary>
    /// 取得對話框類別
    /// </summary>
    public MessageDialogKind UIKind
    {
        get { return _uiKind; }
    }

    /// <summary>
    /// 取得對話框所在的層級
    /// </summary>
    public int Layer
    {
        get { return _layer; }
    }
    #endregion

    #region 操作
    /// <summary>
    /// Clears every field so a pooled dialog carries no old callbacks. The commands array is kept
    /// and cleared in place.
    /// </summary>
    private void Reset()
    {
        _id = 0;
        _title = null;
        _content = null;
        _data = null;
        _uiKind = MessageDialogKind.None;
        _layer = 0;
        System.Array.Clear(_commands, 0, _commands.Length);
    }

    /// <summary>
    /// The commands are copied element by element into this instance's own array, so the two
    /// dialogs never share one array.
    /// </summary>
    private void Copy(MessageDialog dialog)
    {
        _id = dialog._id;
        _title = dialog._title;
        _content = dialog._content;
        _data = dialog._data;
        _uiKind = dialog._uiKind;
        _layer = dialog._layer;
        System.Array.Copy(dialog._commands, _commands, dialog._commands.Length);
    }

    static private System.Collections.IEnumerator ProcessDialog(MessageDialog dialog)
    {
        // If another dialog was already queued, the coroutine that owns index 0 will show this one
        // later, so this call ends here.
        _allShowDialog.Add(dialog);
        if (_allShowDialog.Count > 1)
        {
            yield break;
        }
        while (_allShowDialog.Count > 0)
        {
            UI.ic_MaskBack.enabled = true;
          	UIStation.Instance.OnMain();

            // Always shows the head of the queue, not the dialog that started this coroutine.
            dialog = _allShowDialog[0];
            // Dialogs built from plain strings have no Data, so they play the error sound.
            eSoundItem soundID = (dialog.Data == null) ? eSoundItem.Error : (eSoundItem)dialog.Data.SoundID;
            AudioClipManager.Instance.PlaySound(soundID);

            UI.SetDialog(dialog);

            GameObject dialogUI = UI.activeObject;
            if (dialogUI)
            {
                // Polls every frame until the view is hidden, by its button, by a back press or by
                // Hide.
                while (dialogUI.activeSelf)
                {
                    yield return null;
                }
            }
            // Hide may have emptied the queue during the wait. In that case there is nothing to
            // remove, and the dialog is not pooled.
            if (_allShowDialog.Count > 0)
            {
                _allShowDialog.RemoveAt(0);
                _allIdleDialog.Add(dialog);
            }

            if (_allShowDialog.Count <= 0)
            {
                UI.ic_MaskBack.enabled = false;
                UIStation.Instance.CountUI();
                yield break;
            }

            yield return new WaitForSeconds(0.3f);
        }
        // Reached when Hide empties the queue during the 0.3 second pause, so the loop ends
        // without the branch above.
        UIStation.Instance.CountUI();
        UI.ic_MaskBack.enabled = false;
    }

    static private System.Collections.IEnumerator ProcessFloatTextDialog(MessageDialog dialog)
    {
        _allShowFloatTextDialog.Add(dialog);
        if (_allShowFloatTextDialog.Count > 1)
        {
            yield break;
        }
        while (_allShowFloatTextDialog.Count > 0)
        {
            dialog = _allShowFloatTextDialog[0];
            eSoundItem soundID = (dialog.Data == null) ? eSoundItem.Error : (eSoundItem)dialog.Data.SoundID;
            AudioClipManager.Instance.PlaySound(soundID);

            UI.SetDialog(dialog);

            GameObject dialogUI = UI.activeObject;
            // Gives the float text view its own sorting canvas with order 10, so it draws above
            // other UI on its layer.
            Canvas canvas = dialogUI.GetComponent<Canvas>();
            if(canvas == null)
            {
                canvas = dialogUI.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = 10;
            if (dialogUI)
            {
                while (dialogUI.activeSelf)
                {
                    yield return null;
                }
            }
            if (_allShowFloatTextDialog.Count > 0)
            {
                _allShowFloatTextDialog.RemoveAt(0);
                _allIdleDialog.Add(dialog);
            }
            // Float texts never touch the back mask or UIStation.
            if (_allShowFloatTextDialog.Count <= 0)
            {
                yield break;
            }

            yield return new WaitForSeconds(0.3f);
        }

    }

    static private System.Collections.IEnumerator ProcessReconnectDialog(MessageDialog dialog)
    {
        // The single reconnect slot. ShowReconnect(false) sets it to null, which ends the wait
        // below.
        _reconnectDialog = dialog;
        eSoundItem soundID = (dialog.Data == null) ? eSoundItem.Error : (eSoundItem)dialog.Data.SoundID;
        AudioClipManager.Instance.PlaySound(soundID);

        UI.SetDialog(dialog);

        GameObject dialogUI = UI.activeObject;
        UI.ic_MaskBack.enabled = true;
        UIStation.Instance.OnMain();

        while (_reconnectDialog != null && dialogUI && dialogUI.activeSelf)
        {
            yield return null;
        }
        // The loop can end because the slot was cleared while the view is still visible, so the
        // view is hidden here explicitly.
        if (dialogUI)
        {
            dialogUI.SetActive(false);
        }
        _reconnectDialog = null;

        // The mask is released only when no main-queue dialog still needs it.
        if (_allShowDialog.Count == 0)
        {
            UIStation.Instance.CountUI();
            UI.ic_MaskBack.enabled = false;
        }
    }

    static private MessageDialog GetIdleDialog()
    {
        // Takes the oldest idle dialog and resets it, or creates a new one when the pool is empty.
        if (_allIdleDialog.Count <= 0)
        {
            return new MessageDialog();
        }
        MessageDialog dialog = _allIdleDialog[0];
        dialog.Reset();
        _allIdleDialog.RemoveAt(0);
        return dialog;
    }

    /// <summary>
    /// 隱藏訊息
    /// </summary>
    static public void Hide()
    {
        // Hides the current view and drops every pending dialog. The running ProcessDialog then
        // sees an empty queue, turns the mask off and stops.
        if (UI.activeObject && UI.activeObject.activeSelf)
        {
            UI.activeObject.SetActive(false);
        }
        _allShowDialog.Clear();
    }

    /// <summary>
    /// 開啟訊息對話方塊
    /// </summary>
    /// <param name="dialog">訊息資料</param>
    static private void OpenDialog(MessageDialog dialog)
    {
        switch (dialog.UIKind)
        {
            // Warning bypasses the main queue and is shown at once, replacing whatever view UI
            // currently holds as active.
            case MessageDialogKind.Warning:
                App.Behaviour.StartCoroutine(ProcessReconnectDialog(dialog));
                break;
            case MessageDialogKind.FloatText:
                App.Behaviour.StartCoroutine(ProcessFloatTextDialog(dialog));
                break;
            default:
                App.Behaviour.StartCoroutine(ProcessDialog(dialog));
                break;
        }
    }

    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="content">訊息內容</param>
    /// <param name="command1">按鈕指令(1)</param>
    /// <param name="command2">按鈕指令(2)</param>
    /// <param name="command3">按鈕指令(3)</param>
    static public void Show(string content, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        // No table data is set, so the kind stays None and the layer stays 0.
        MessageDialog dialog = GetIdleDialog();
        dialog._content = content;
        dialog._commands[0] = command1;
        dialog._commands[1] = command2;
        dialog._commands[2] = command3;
        OpenDialog(dialog);
    }

    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="title">標題</param>
    /// <param name="content">訊息內容</param>
    /// <param name="command1">按鈕指令(1)</param>
    /// <param name="command2">按鈕指令(2)</param>
    /// <param name="command3">按鈕指令(3)</param>
    static public void Show(string content, string title, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        MessageDialog dialog = GetIdleDialog();
        dialog._title = title;
        dialog._content = content;
        dialog._commands[0] = command1;
        dialog._commands[1] = command2;
        dialog._commands[2] = command3;
        OpenDialog(dialog);
    }

    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="id">顯示資料代號</param>
    /// <param name="command1">按鈕指令(1)</param>
    /// <param name="command2">按鈕指令(2)</param>
    /// <param name="command3">按鈕指令(3)</param>
    static public void Show(ushort id, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        // A missing row gives null, and SetParams then shows nothing.
        R_Message data = TableData.GetData<R_Message>(id);
        Show(data, command1, command2, command3);
    }
    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="id">顯示資料代號</param>
    /// <param name="num">未使用 (替換個數依訊息中 { 的數量決定，最多替換4個)</param>
    /// <param name="ReplaceString">替換字串(可顯示的字符必須以{0}、{1}、{2}、{3}、...)</param>
    /// <param name="command1">按鈕指令(1)</param>
    /// <param name="command2">按鈕指令(2)</param>
    /// <param name="command3">按鈕指令(3)</param>
    static public void Show(ushort id, byte num, string[] ReplaceString, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        R_Message data = TableData.GetData<R_Message>(id);
        if (data == null)
        {
            return;
        }

        string[] ReplaceStrings;
        string content = data.Msg1;
        // Counts the '{' characters by comparing lengths. For example, "Win {0} in {1}" loses 2
        // characters, so number is 2.
        int number = content.Length;
        number = number - content.Replace("{", string.Empty).Length;
        // Pads the array with nulls up to the brace count so the indexing below stays in range.
        // Nulls format as empty text.
        if (number > ReplaceString.Length)
        {
            ReplaceStrings = new string[number];
            for (int i = 0; i < ReplaceString.Length; i++)
            {
                ReplaceStrings[i] = ReplaceString[i];
            }
        }
        else
        {
            ReplaceStrings = ReplaceString;
        }

        // Counts of 0 or above 4 leave the text unformatted.
        switch (number)
        {
            case 1:
                // Formats directly into the shared table row for now.
                data.Msg1 = string.Format(data.Msg1, ReplaceStrings[0]);
                break;
            case 2:
                data.Msg1 = string.Format(data.Msg1, ReplaceStrings[0], ReplaceStrings[1]);
                break;
            case 3:
                data.Msg1 = string.Format(data.Msg1, ReplaceStrings[0], ReplaceStrings[1], ReplaceStrings[2]);
                break;
            case 4:
                data.Msg1 = string.Format(data.Msg1, ReplaceStrings[0], ReplaceStrings[1], ReplaceStrings[2], ReplaceStrings[3]);
                break;
        }
        // SetParams copies Msg1 into the dialog synchronously. The table's template can therefore
        // be restored right after, and the dialog keeps the formatted text.
        Show(data, command1, command2, command3);
        data.Msg1 = content;
        content = string.Empty;
        ReplaceStrings = null;

    }

    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="data">顯示資料</param>
    /// <param name="command1">按鈕指令(1)</param>
    /// <param name="command2">按鈕指令(2)</param>
    /// <param name="command3">按鈕指令(3)</param>
    static public void Show(R_Message data, MessageDialog.DialogCommand command1 = null, MessageDialog.DialogCommand command2 = null, MessageDialog.DialogCommand command3 = null)
    {
        // Null data is handled in SetParams, which then returns without showing anything.
        SetParams(data, data == null ? null : data.Msg1, command1, command2, command3);
    }

    /// <summary>
    /// 顯示訊息
    /// </summary>
    /// <param name="id">顯示資料代號</param>
    /// <param name="contentArgs">訊息內容</param>
    static public void ShowContent(ushort id, object[] contentArgs, DialogCommand command1 = null, DialogCommand command2 = null, DialogCommand command3 = null)
    {
        R_Message data = TableData.GetData<R_Message>(id);
        if (data == null)
        {
            return;
        }
        // Unlike the index overload, this passes any number of arguments to string.Format and
        // never modifies the table row.
        SetParams(data, string.Format(data.Msg1, contentArgs), command1, command2, command3);
    }

    /// <summary>
    /// 設定主要參數
    /// </summary>
    /// <param name="data">訊息資料</param>
    /// <param name="content">訊息內容</param>
    /// <param name="command1">選項（1）</param>
    /// <param name="command2">選項（2）</param>
    /// <param name="command3">選項（3）</param>
    static private void SetParams(R_Message data, string content, MessageDialog.DialogCommand command1 = null, MessageDialog.DialogCommand command2 = null, MessageDialog.DialogCommand command3 = null)
    {
        if (data == null)
        {
            return;
        }
        MessageDialog dialog = GetIdleDialog();
        dialog._data = data;
        dialog._id = data.ID;
        dialog._title = data.Title;
        dialog._content = content;
        // The same UIKind number selects both the prefab (through the byte cast in
        // UI_Message.SetDialog) and the parent layer.
        dialog._uiKind = (MessageDialogKind)data.UIKind;
        dialog._layer = data.UIKind;
        dialog._commands[0] = command1;
        dialog._commands[1] = command2;
        dialog._commands[2] = command3;
        OpenDialog(dialog);
    }
    #endregion
    #region 快速顯示訊息對話方塊
    /// <summary>
    /// 顯示退出遊戲訊息對話方塊
    /// </summary>
    static public void ShowQuit()
    {
        // Confirming runs Client.Instance.Quit.
        ShowApplicationQuit(new MessageDialog.DialogCommand(Client.Instance.Quit));
    }

    /// <summary>
    /// 顯示退出應用程式訊息
    /// </summary>
    /// <param name="sure">確認時執行的指令</param>
    static public void ShowApplicationQuit(MessageDialog.DialogCommand sure)
    {
        // Table row 1 holds the quit text.
        R_Message data = TableData.GetData<R_Message>(1);
        if (data == null)
        {
            return;
        }

        MessageDialog dialog = GetIdleDialog();
        dialog._data = data;
        dialog._id = data.ID;
        dialog._title = data.Title;
        dialog._content = data.Msg1;
        // Quit is not Warning or FloatText, so it goes through the main queue on layer 7.
        dialog._uiKind = MessageDialogKind.Quit;
        dialog._layer = 7;
        dialog._commands[0] = sure;
        dialog._commands[1] = null;
        dialog._commands[2] = null;

        // Matches a quit dialog for the same row that is already queued.
        System.Predicate<MessageDialog> isNotExit = delegate (MessageDialog it)
        {
            return (it._data == data && it._layer == 7);
        };
        // When one is already queued, the new dialog goes straight back to the pool, so repeated
        // quit requests show a single dialog.
        if (_allShowDialog.Find(isNotExit) != null)
        {
            _allIdleDialog.Add(dialog);
        }
        else
        {
            OpenDialog(dialog);
        }
    }

    /// <summary>
    /// 連線中斷，顯示重新連線
    /// </summary>
    static public void ShowReconnect(bool active, MessageDialog.DialogCommand sure)
    {
        // Clearing the slot ends ProcessReconnectDialog's wait, which then hides the view.
        if (!active)
        {
            _reconnectDialog = null;
            return;
        }
        // Only one reconnect dialog can exist at a time.
        if (_reconnectDialog != null)
        {
            return;
        }
        // Table row 2 holds the reconnect text.
        R_Message data = TableData.GetData<R_Message>(2);
        if (data == null)
        {
            return;
        }

        MessageDialog dialog = GetIdleDialog();
        dialog._data = data;
        dialog._id = data.ID;
        dialog._title = data.Title;
        dialog._content = data.Msg1;
        // Warning routes the dialog to ProcessReconnectDialog, and layer 6 selects
        // Message_06_Layer.
        dialog._uiKind = MessageDialogKind.Warning;
        dialog._layer = 6;
        dialog._commands[0] = sure;
        dialog._commands[1] = null;
        dialog._commands[2] = null;
        OpenDialog(dialog);
    }
    /// <summary>
    /// 顯示浮動提示文字
    /// </summary>
    /// <param name="message">浮動提示內容</param>
    static public void ShowFloatText(string message)
    {
        // Builds a throwaway row with UIKind 3, so the text goes through SetParams. Because Data
        // is non-null, the sound comes from its SoundID instead of the error fallback.
        Show(new R_Message() { UIKind = 3, Msg1 = message }, null, null, null);
    }
    /// <summary>
    /// 顯示浮動提示文字
    /// </summary>
    /// <param name="messageID">資料代號</param>
    static public void ShowFloatText(ushort messageID)
    {
        R_Message data = TableData.GetData<R_Message>(messageID);
        Show(data, null, null, null);
    }

    /// <summary>
    /// 取得目前顯示的浮動文字對話方塊數量
    /// </summary>
    /// <returns>浮動文字對話方塊數量</returns>
    static public int GetFloatDialogCount()
    {
        // The count includes the float text currently on screen.
        return _allShowFloatTextDialog.Count;
    }
    #endregion

    #region 重新連線機制
    /// <summary>
    /// 重新連線之遊戲伺服器對話方塊
    /// </summary>
    static private MessageDialog _reconnectDialog;

    /// <summary>
    /// 遊戲系統回復上一個按鈕
    /// </summary>
    static public bool OnBackPressed()
    {
        // Returns true whenever the main queue is non-empty, even if its view is already hidden.
        // Message_01 answers the forwarded message by hiding itself.
        bool result = false;
        if (_allShowDialog.Count > 0)
        {
            if (UI.activeObject && UI.activeObject.activeSelf)
            {
                UI.activeObject.SendMessage("OnBackPressed", SendMessageOptions.DontRequireReceiver);
            }
            result = true;
        }
        return result;
    }
    #endregion
}                                                                                                                              // End class MessageDialog
