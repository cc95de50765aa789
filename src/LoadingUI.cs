/*
 * Keeps a flag set of active loading kinds and shows one loading UI while any kind remains set,
 * hiding it once all are cleared. Loading gets the LoadingUI from UIStation the first time a kind
 * is turned on. Each time LoadingUI's form is shown, it deactivates its prefab and turns it back
 * on one frame later.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Loading
{
    private LoadingUI _UI;
    private LoadingKind _showKind;

    public Loading()
    {
    }

    public void Show(LoadingKind kind, bool active)
    {
        _showKind = active ? (_showKind | kind) : (_showKind & ~kind);
        if (_showKind == LoadingKind.None)
        {
            if (_UI && _UI.Visible)
            {
                _UI.Hide();
            }
        }
        else if (active)
        {
            if (!_UI)
            {
                _UI = UIStation.Class<LoadingUI>();
            }
            if (!_UI.Visible)
            {
                _UI.Show();
            }
        }
    }

    public bool ContainsKind(LoadingKind kind)
    {
        // True only when every bit of kind is set, so passing None always returns true.
        return (_showKind & kind) == kind;
    }
}

public class LoadingUI : UIController
{
    private Image _background;
    private Text _Context;

    public LoadingUI()
    {
    }

    protected override void Create()
    {
        this.AutoUnload = false;
        UIControl.GetObject<Image>(this.PrefabObject, out this._background);
        UIControl.GetObject<Text>(this.PrefabObject, "Text", out this._Context);
        base.EventHandler.OnShowForm = delegate() {
            this.InitTransparent();
        };
    }

    private IEnumerator DelayActive()
    {
        // Waits one frame before reactivating the prefab.
        yield return null;
        this.PrefabObject.SetActive(true);
        yield break;
    }

    public void InitTransparent()
    {
        this.PrefabObject.SetActive(false);
        base.StartCoroutine(this.DelayActive());
    }
}
