/*
 * Polls connection health about once per second and sets the signal icon to red, yellow or green.
 * It reads PlayerControl.CurrentControl.HeartbeatState. A missing control, a missing heartbeat or
 * a disconnected heartbeat gives red. A connected heartbeat without a good signal gives yellow and
 * opens message 9 when no floating dialog is counted. Anything else gives green.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectSignalPrefab : MonoBehaviour
{
    public Image ic_Signal;
    public Sprite ic_Green;
    public Sprite ic_Yellow;
    public Sprite ic_Red;

    private float _deltaTime;
    private Sprite _sprite;
    
    private void Update()
    {
        // Frame time accumulates so the check below runs at most once per second, for example once
        // in roughly 60 frames at 60 fps.
        _deltaTime += Time.deltaTime;
        if (_deltaTime < 1.0f)
        {
            return;
        }

        // The counter resets to zero rather than subtracting one second, so any fraction past the
        // second is dropped.
        _deltaTime = 0;
        if (PlayerControl.CurrentControl == null || PlayerControl.CurrentControl.HeartbeatState == null)
        {
            _sprite = ic_Red;
        }
        else
        {
            Heartbeat hb = PlayerControl.CurrentControl.HeartbeatState;
            if (!hb.IsConnected)
            {
                _sprite = ic_Red;
            }  
            else if (!hb.IsGoodSignal)
            {
                _sprite = ic_Yellow;
                // Without this check a new dialog would open every second while the signal stays
                // poor; with it, one opens only when the floating-dialog count is zero.
                if (MessageDialog.GetFloatDialogCount() == 0)
                {
                    MessageDialog.Show(9);
                }
            }  
            else
            {
                _sprite = ic_Green;
            }
        }

        // The sprite is assigned only when it differs from the one already shown.
        if (ic_Signal.sprite != _sprite)
        {
            ic_Signal.sprite = _sprite;
        }
    }
}
