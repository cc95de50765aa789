/*
 * Scrolls queued messages from right to left across three lanes. AddBarrage appends to _messages
 * while the view is visible. The PlayBarrage coroutine takes the queue head each frame and picks a
 * random lane whose free time has passed. It reuses or clones a pooled item and copies that lane's
 * template tween, shortening the scroll when the queue is long, then records when the lane may
 * start another item. A finished tween deactivates its item, which returns it to the pool, and
 * hiding the view clears the queue and trims the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using uTools;
using UnityEngine.UI;
using System;

/// <summary>
/// 弹幕数据
/// </summary>
[Serializable]
public class FinalsBarrage
{
    public GameObject Self;
    public GameObject ic_SmallBarrage;
    public RawImage ic_SmallPic;
    public Text ic_SmallAreaName;
    public Text ic_SmallMsg;
    public GameObject ic_LargeBarrage;
    public RawImage ic_LargePic;
    public Text ic_LargeAreaName;
    public Text ic_LargeMsg;
    public GameObject ic_EffectBarrage;
    public RawImage ic_EffectPic;
    public Text ic_EffectAreaName;
    public Text ic_EffectMsg;
}
public class FinalsBarrageView : MonoBehaviour
{
    public FinalsBarrage ic_Barrage1;
    public FinalsBarrage ic_Barrage2;
    public FinalsBarrage ic_Barrage3;
    public RectTransform ic_ReferencePos;
    public GameObject ic_Content;
    public GameObject ic_OutputRect;
}

public class FinalsBarrageUI : UIController
{
    private FinalsBarrageView _UI;

    //讯息从左至右, 包含字体本省的宽度
    private float _leftPos;
    /// <summary>
    /// Start x for every item, set in SetInit to minus twice the reference x. For example, a
    /// reference x of -500 gives 1000.
    /// </summary>
    private float _rightPos;
    private FinalsBarrage[] _barrages;
    //纪录各個弹幕free的时间
    private float[] _times;
    //纪录目前可以播讯息的位置
    private List<int> _playablePos;

    //讯息队列
    private List<FinalsBarrageData> _messages;   
    //回收池
    private List<FinalsBarrage> _barragePool;
    //回收池缓存数量
    const byte POOL_RECYCLE_NUM = 18;
    //讯息队列缓存数量
    const byte MESSAGE_QUEUE_NUM = 15;
    //弹幕的初始持续时间
    const float MESSAGE_INIT_DURATION = 2f;

    private bool _pause;

    protected override void Create()
    {
        _UI = PrefabObject.GetComponent<FinalsBarrageView>();

        EventHandler.OnShowForm = OnShowForm;
    }

    private void OnShowForm()
    {
        SetInit();
    }

    private void OnHideForm()
    {
        
    }

    private void SetInit()
    {
        _leftPos = 0;
        _rightPos = _UI.ic_ReferencePos.localPosition.x * -2;
        // The three scene items only act as templates: they are hidden and supply the position,
        // tween range and duration. The pooled clones are what move.
        _barrages = new FinalsBarrage[]{_UI.ic_Barrage1,_UI.ic_Barrage2,_UI.ic_Barrage3 };
        _times = new float[_barrages.Length];
        _messages = new List<FinalsBarrageData>();
        _barragePool = new List<FinalsBarrage>();
        _playablePos = new List<int>();

        for (int i = 0; i < _barrages.Length; i++)
        {
            _barrages[i].Self.SetActive(false);
        }

        // SetInit creates the lists that the other methods use, so it must run before them. It
        // ends by showing the view, which starts PlayBarrage.
        SetActive(true);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
        if (active)
        {
            ReSetInit();
        }
        else
        {
            // Deactivating the object first stops PlayBarrage. Then the queue is dropped and
            // pooled items past the first 18 are destroyed, so at most 18 are kept between shows.
            _messages.Clear();
            //UnloadAssets
            for (int i = POOL_RECYCLE_NUM; i < _barragePool.Count; i++)
            {
                Destroy(_barragePool[i].Self);
            }
            if (_barragePool.Count > POOL_RECYCLE_NUM)
            {
                _barragePool.RemoveRange(POOL_RECYCLE_NUM, _barragePool.Count - POOL_RECYCLE_NUM);
            }
        }

    }

    public void AddBarrage(FinalsBarrageData text)
    {
        // Messages that arrive while the view is hidden are dropped, not queued.
        if (gameObject.activeSelf)
        {
            _messages.Add(text);
        }
    }

    private void ReSetInit()
    {
        // Frees all three lanes. Each call starts another PlayBarrage.
        Array.Clear(_times, 0, _times.Length);
        _messages.Clear();

        StartCoroutine(PlayBarrage());
    }

    public void PauseBarrage()
    {
        // Freezes every pooled tween where it is. PlayBarrage also skips frames while _pause is
        // set, so nothing new starts.
        _pause = true;
        for (int i = 0; i < _barragePool.Count; i++)
        {
            _barragePool[i].Self.GetComponent<uTweenPosition>().enabled = false;
        }

        _UI.ic_Content.SetActive(false);
    }

    public void StartBarrage()
    {
        _pause = false;
        for (int i = 0; i < _barragePool.Count; i++)
        {
            _barragePool[i].Self.GetComponent<uTweenPosition>().enabled = true;
        }

        _UI.ic_Content.SetActive(true);
    }

    private IEnumerator PlayBarrage()
    {
        while (true)
        {
            yield return null;

            var count = _messages.Count;
            if (count <= 0)
                continue;
            if (_pause)
                continue;

            //检查可用的位置
            _playablePos.Clear();
            for (int i = 0; i < _times.Length; i++)
            {
                if (Time.time>_times[i])
                {
                    _playablePos.Add(i);
                }
            }

            if (_playablePos.Count <= 0)
                continue;

            // If all three lanes are still busy, the message waits in the queue.
            int showPos = _playablePos[UnityEngine.Random.Range(0, _playablePos.Count)];

            var barrageObj = PoolGetObject();
            RectTransform rt = barrageObj.Self.transform.GetComponent<RectTransform>();
            uTweenPosition tween = rt.GetComponent<uTweenPosition>();
            uTweenPosition init_tween = _barrages[showPos].Self.GetComponent<uTweenPosition>();

            // The tween is disabled while the template's position, range and duration are copied,
            // and restarted at the end.
            rt.anchoredPosition = _barrages[showPos].Self.GetComponent<RectTransform>().anchoredPosition;
            tween.enabled = false;
            tween.from = init_tween.from;
            tween.to = init_tween.to;
            tween.duration = init_tween.duration;
            barrageObj.Self.GetComponent<RectTransform>().SetAsLastSibling();
            barrageObj.Self.SetActive(true);
            barrageObj.ic_SmallBarrage.SetActive(false);
            barrageObj.ic_LargeBarrage.SetActive(false);
            barrageObj.ic_EffectBarrage.SetActive(false);

            float preferredWidth = 0f;//总宽度
            float fontSize = 0f;
            // The kind picks which child layout is shown. That layout's text width and font size
            // drive the distances below. The queue head is removed only after setup.
            switch (_messages[0].Kind)
            {
                case DefineKind.BARRAGE_KIND1:
                    barrageObj.ic_SmallBarrage.SetActive(true);
                    barrageObj.ic_SmallPic.LoadPersonalImage(_messages[0].CardID, _messages[0].FBID);
                    barrageObj.ic_SmallAreaName.text = string.Format("{0}/{1}", _messages[0].Area, _messages[0].Name);
                    barrageObj.ic_SmallMsg.text = _messages[0].Message;
                    preferredWidth = barrageObj.ic_SmallMsg.preferredWidth;
                    fontSize = barrageObj.ic_SmallMsg.fontSize;
                    break;
                case DefineKind.BARRAGE_KIND2:
                    barrageObj.ic_LargeBarrage.SetActive(true);
                    barrageObj.ic_LargePic.LoadPersonalImage(_messages[0].CardID, _messages[0].FBID);
                    barrageObj.ic_LargeAreaName.text = string.Format("{0}/{1}", _messages[0].Area, _messages[0].Name);
                    barrageObj.ic_LargeMsg.text = _messages[0].Message;
                    preferredWidth = barrageObj.ic_LargeMsg.preferredWidth;
                    fontSize = barrageObj.ic_LargeMsg.fontSize;
                    break;
                case DefineKind.BARRAGE_KIND3:
                    preferredWidth = barrageObj.ic_EffectMsg.preferredWidth;
                    fontSize = barrageObj.ic_EffectMsg.fontSize;
                    break;
            }

            // The item travels until its full width has passed _leftPos, so longer texts travel
            // further. Finishing deactivates it, which returns it to the pool.
            tween.from.x = _rightPos;
            tween.to.x = _leftPos - preferredWidth;
            tween.onFinished.RemoveAllListeners();
            tween.onFinished.AddListener(() =>
            {
                tween.gameObject.SetActive(false);
            });

            _messages.RemoveAt(0);
            // The duration shrinks as the backlog grows. With 9 left over 3 lanes, section is 3,
            // then 15 - 3 = 12, so a 10 s template becomes 2 + 8 * 12 / 15 = 8.4 s. With 45 or
            // more waiting, the duration is 2 s.
            int section = _messages.Count / _times.Length;
            section = MESSAGE_QUEUE_NUM - Mathf.Min(section, MESSAGE_QUEUE_NUM);
            float initDuration = MESSAGE_INIT_DURATION;
            float deletaDuration = tween.duration - initDuration;
            tween.duration = initDuration + deletaDuration * ((float)section / MESSAGE_QUEUE_NUM);

            tween.ResetToBeginning();
            tween.enabled = true;

            // The speed is distance over delay plus duration. With _rightPos 800, a width of 200
            // and a time of 5 s, v = 1000 / 5 = 200. A font size of 30 then keeps the lane busy
            // for (200 + 60) / 200 = 1.3 s.
            float x1 = _rightPos - _leftPos + preferredWidth;
            float t = tween.delay + tween.duration;
            float v = x1 / t;
            float deltaTime = (preferredWidth + fontSize * 2 /*保留channel出現時間*/) / v;
            _times[showPos] = Time.time + deltaTime;
        }
    }

    /// <summary>
    /// 從物件池拿取
    /// </summary>
    /// <returns></returns>
    private FinalsBarrage PoolGetObject()
    {
        FinalsBarrage val = null;

        // Keeps the last inactive item found. A clone is made only when every pooled item is
        // active.
        for (int i = 0; i < _barragePool.Count; i++)
        {
            if (_barragePool[i].Self.activeSelf)
                continue;
            val = _barragePool[i];
        }

        if (val == null)
        {
            val = new FinalsBarrage();
            // Clones copy the first template under the same parent and bind their parts by fixed
            // child paths.
            val.Self = Instantiate(_barrages[0].Self, _barrages[0].Self.transform.parent, false);
            val.ic_SmallBarrage = val.Self.transform.Find("B01").gameObject;
            val.ic_SmallPic = val.Self.transform.Find("B01/head-field/head").GetComponent<RawImage>();
            val.ic_SmallAreaName = val.Self.transform.Find("B01/B01_Name").GetComponent<Text>();
            val.ic_SmallMsg = val.Self.transform.Find("B01/B01_Message").GetComponent<Text>();
            val.ic_LargeBarrage = val.Self.transform.Find("B02").gameObject;
            val.ic_LargePic = val.Self.transform.Find("B02/head-field/head").GetComponent<RawImage>();
            val.ic_LargeAreaName = val.Self.transform.Find("B02/B02_Name").GetComponent<Text>();
            val.ic_LargeMsg = val.Self.transform.Find("B02/B02_Message").GetComponent<Text>();
            val.ic_EffectBarrage = val.Self.transform.Find("B03").gameObject;
            // The effect text path is read from the template's own hierarchy.
            val.ic_EffectMsg = val.Self.transform.Find(GetChildPath(_barrages[0].Self.transform, _barrages[0].ic_EffectMsg.transform)).GetComponent<Text>();
            _barragePool.Add(val);
        }

        return val;
    }

    private static string GetChildPath(Transform root, Transform child)
    {
        string path = child.name;
        while (child.parent != null && child.parent != root)
        {
            child = child.parent;
            path = child.name + "/" + path;
        }
        return path;
    }

    //测试用代码
    private void OnGUI()
    {
        if(GUI.Button(new Rect(100, 100, 100, 100), "小"))
        {
            FinalsBarrageData data = new FinalsBarrageData();
            data.Message = "測試測試測試最多十二個字";
            data.Name = "名子最多七個字";
            data.Area = "台北市";
            data.CardID = 10099;
            data.Kind = DefineKind.BARRAGE_KIND1;
            AddBarrage(data);
        }

        if (GUI.Button(new Rect(200, 100, 100, 100), "大"))
        {
            FinalsBarrageData data = new FinalsBarrageData();
            data.Message = "測試測試測試最多十二個字";
            data.Name = "名子最多七個字";
            data.Area = "台北市";
            data.CardID = 10019;
            data.Kind = DefineKind.BARRAGE_KIND2;
            AddBarrage(data);
        }

        if (GUI.Button(new Rect(300, 100, 100, 100), "暫停"))
        {
            PauseBarrage();
        }

        if (GUI.Button(new Rect(400, 100, 100, 100), "繼續"))
        {
            StartBarrage();
        }
    }
}
