/*
 * Shows a picker for the file server. The dropdown lists GameLaunchTask's server names and
 * preselects the name saved in PlayerPrefs, or else the first entry. Start saves the chosen name
 * and the HTTPS flag, keeps only servers with that name, and starts the client. Close empties the
 * server list before starting. Both buttons hide the form afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FileIPUI : UIController
{
    private FileIPView _view;
    private Dropdown _dropdown;
    private Button _btn_Start;
    private const string PREFS_ID_FILE_IP = "DEBUG_FILE_IP";

    protected override void Create()
    {
        this.AlwaysUnload = true;
        UIControl.GetObject<FileIPView>(this.PrefabObject, out this._view);
        this._btn_Start = this._view.ic_Start;
        this._dropdown = this._view.ic_Dropdown;
        List<FileServerData> fileServerList = GameLaunchTask.Instance.FileServerList;
        List<string> options = new List<string>();
        foreach (FileServerData server in fileServerList)
        {
            options.Add(server.Name);
        }
        this._dropdown.ClearOptions();
        this._dropdown.AddOptions(options);
        string fileIP = PlayerPrefs.GetString(PREFS_ID_FILE_IP, string.Empty);
        // A name that was never saved or is no longer listed gives -1, which falls back to the
        // first option.
        int index = options.IndexOf(fileIP);
        if (index < 0)
        {
            index = 0;
        }
        this._dropdown.value = index;
        this._view.ic_Start.onClick.AddListener(() =>
        {
            fileIP = this._dropdown.captionText.text;
            Client.IsHttpsFileIP = this._view.ic_SupportHttps.isOn;
            PlayerPrefs.SetString(PREFS_ID_FILE_IP, fileIP);
            GameLaunchTask.Instance.FileServerList.RemoveAll(it => it.Name != fileIP);
            GameLaunchTask.Instance.StartClient();
            this.Hide();
        });
        this._view.ic_Close.onClick.AddListener(() =>
        {
            GameLaunchTask.Instance.FileServerList.Clear();
            GameLaunchTask.Instance.StartClient();
            this.Hide();
        });
        // Hide then Show cycles the form so it is displayed once setup ends.
        this.Hide();
        this.Show();
    }
}
