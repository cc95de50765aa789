/*
 * Scrolls queued barrage messages from right to left across three lanes, using ic_Text1 to
 * ic_Text3 as lane templates. AddBarrage queues text while the panel is active. PlayBarrage,
 * restarted on each activation, takes the oldest message on any frame where a lane is free. It
 * shows the message on a pooled Text clone that copies the lane's tween, then books the lane until
 * the text has moved clear. Finished tweens hide their text so PoolGetObject can reuse it, and
 * deactivation trims the pool to POOL_RECYCLE_NUM.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using uTools;

public class MatchBarrageOutputPrefab : MonoBehaviour
{
    public MatchView ParentUI;
    public RectTransform ic_ReferencePos;
    public Text ic_Text1,ic_Text2,ic_Text3;

    private float _leftPos;
    private float _rightPos;
    private Text[] _texts;
    /// <summary>
    /// Per lane, the Time.time after which that lane may start another message.
    /// </summary>
    private float[] _times;
    private List<int> _playablePos;
    private List<string> _messages;
    private List<Text> _textsPool;

    private const byte POOL_RECYCLE_NUM = 18;
    private const byte MESSAGE_QUEUE_NUM = 15;
    private const float MESSAGE_INIT_DURATION = 2f;

    public void SetInit()
    {
        _leftPos = 0f;
        // Start x is minus twice the reference x; a reference at -300 gives 600. The end x is
        // _leftPos minus the text width, so the text leaves the view completely.
        _rightPos = ic_ReferencePos.localPosition.x * -2;
        
        _texts = new Text[] { ic_Text1, ic_Text2, ic_Text3 };
        _times = new float[_texts.Length];
        _messages = new List<string>();
        _textsPool = new List<Text>();
        _playablePos = new List<int>();
        for (int i = 0; i < _texts.Length; i++)
        {
            _texts[i].gameObject.SetActive(false);
        }

        SetActive(true);
    }

    public void SetActive(bool active)
    {
        this.gameObject.SetActive(active);
        // Coroutines stop when the object is deactivated, so PlayBarrage is started again on each
        // activation.
        if(active)
        {
            ReSetInit();
        }
        else
        {
            _messages.Clear();
            // Keeps the first POOL_RECYCLE_NUM pooled texts and destroys the rest.
            for (int i = POOL_RECYCLE_NUM; i < _textsPool.Count; i++)
            {
                Object.Destroy(_textsPool[i].gameObject);
            }
            if(_textsPool.Count>POOL_RECYCLE_NUM)
            {
                _textsPool.RemoveRange(POOL_RECYCLE_NUM, _textsPool.Count - POOL_RECYCLE_NUM);
            }
        }
    }

    private void ReSetInit()
    {
        // Clearing the lane times frees every lane at once.
        System.Array.Clear(_times, 0, _times.Length);
        _messages.Clear();
        StartCoroutine(PlayBarrage());
    }

    public void AddBarrage(string text)
    {
        if (this.gameObject.activeSelf)
        {
            _messages.Add(text);
        }
    }

    private IEnumerator PlayBarrage()
    {
        while (true)
        {
            yield return null;

            int count = _messages.Count;
            if (count <= 0)
            {
                continue;
            }
            
            _playablePos.Clear();
            // Collects lanes whose booking has expired; one of them is picked at random.
            for (int i = 0; i < _times.Length; i++)
            {
                if (Time.time > _times[i])
                {
                    _playablePos.Add(i);
                }
            }

            if (_playablePos.Count <= 0)
            {
                continue;
            }
            
            int showPos = _playablePos[Random.Range(0, _playablePos.Count)];

            Text textObj = PoolGetObject();
            RectTransform rt = textObj.rectTransform;
            uTweenPosition tween = rt.GetComponent<uTweenPosition>();
            uTweenPosition init_tween = _texts[showPos].GetComponent<uTweenPosition>();
            rt.anchoredPosition = _texts[showPos].rectTransform.anchoredPosition;
            tween.enabled = false;
            // Copies the lane template's position and tween; the x endpoints are overwritten
            // below.
            tween.from = init_tween.from;
            tween.to = init_tween.to;
            tween.duration = init_tween.duration;

            textObj.rectTransform.SetAsLastSibling();
            textObj.gameObject.SetActive(true);
            textObj.text = _messages[0];

            tween.from.x = _rightPos;
            tween.to.x = _leftPos - textObj.preferredWidth;

            // Pooled texts are reused, so old listeners are removed first; the new callback hides
            // the text, which returns it to the pool.
            tween.onFinished.RemoveAllListeners();
            tween.onFinished.AddListener(() =>
            {
                tween.gameObject.SetActive(false);
            });
            _messages.RemoveAt(0);

            // Longer queues give faster flights. section falls from 15 (fewer than 3 waiting) to 0
            // (45 or more), and the duration scales between 2 s and the template's duration. With
            // an 8 s template and 9 waiting, section is 12 and the duration is 2 + 6 × 12/15 = 6.8
            // s.
            int section = _messages.Count / _times.Length;
            section = MESSAGE_QUEUE_NUM - Mathf.Min(section, MESSAGE_QUEUE_NUM);

            float initDuration = MESSAGE_INIT_DURATION;
            float deletaDuration = tween.duration - initDuration;

            tween.duration = initDuration + deletaDuration * (section / (float)MESSAGE_QUEUE_NUM);
            tween.ResetToBeginning();
            tween.enabled = true;

            // Books the lane for the time the text needs to travel its own width plus two font
            // sizes. For example, 800 units over 8 s is 100 per second, so width 200 and font size
            // 30 give 2.6 s.
            float deltaPos = _rightPos - _leftPos + textObj.preferredWidth;
            float deltaTime2Pos = tween.delay + tween.duration;
            float speed = deltaPos / deltaTime2Pos;
            float deltaTime = (textObj.preferredWidth + textObj.fontSize*2f) / speed;
            _times[showPos] = Time.time + deltaTime;
        }
    }
    
    /// <summary>
    /// Returns the last inactive pooled text. If all are in use, it clones the first lane template
    /// under the same parent; the clone starts inactive like the template, until PlayBarrage
    /// activates it.
    /// </summary>
    Text PoolGetObject()
    {
        Text _tempText = null;
        for (int i = 0; i < _textsPool.Count; i++)
        {
            if (_textsPool[i].gameObject.activeSelf)
            {
                continue;
            }
            _tempText = _textsPool[i];
        }

        if (!_tempText)
        {
            _tempText = Object.Instantiate(_texts[0], _texts[0].rectTransform.parent, false);
            _textsPool.Add(_tempText);
        }
        return _tempText;
    }
}
