using UnityEngine;
using System.Collections.Generic;

public enum QAStatus {
    NotAPP_And_NotReward = 1,//피보상유저가 미설치상태
    HaveApp_And_NotSign = 2,// 피보상유저가 설치상태,20221107 미보상상태
    HaveApp_And_NotReward = 3,//로그인시 확인 피보상유저인데 보상 이 되지 않은상태
    HaveApp_And_HaveReward = 4,//로그인시 확인 피보상유저인데 보상이된상태
    HasSgin = 5,//보상유저
    HasSgin_End = 6,//이벤트느종료되었음.
    none = -1,
};
public class QAManager
{
    public enum DloadKind : byte { K11 = 11, K111 = 111 }
    static QAManager _instance;
    List<R_admission> DownLoad = new List<R_admission>();
    List<R_admission> ADMission = new List<R_admission>();
    List<R_admission> ShowRes = new List<R_admission>();
    List<R_admission> Final = new List<R_admission>();
    List<R_QA> QAData = new List<R_QA>();
    List<SelectionItem> SelItem = new List<SelectionItem>();
    List<SelectionItem> ResList = new List<SelectionItem>();



    public int ShowUIKind = 0;
    byte Finalidx = (byte)DloadKind.K11;

    #region Instance
    QAManager() {

        Init();
    }
    public static QAManager Instance {
        get {
            if (_instance == null) {
                _instance = new QAManager();
            }

            return _instance;
        }
    }


    #endregion






    #region QA SelItem
    public void SetSelItem( List<SelectionItem> iItem) {
        SelItem.Clear();
        int num = iItem.Count;
        int Find;
        for ( int i = 0; i < num; ++i) {
            Find = UnityEngine.Random.Range(1,iItem.Count*10)% iItem.Count;
            SelItem.Add(iItem[Find]);
            iItem.RemoveAt(Find);
        }
        
    }
    public List<SelectionItem> GetSelItem {
        get {
            return SelItem;
        }
    }
    public int SelNum {
        get {
            return SelItem.Count;
        }
    }

    public void SetResList(SelectionItem SetItem) {
        ResList.Add(SetItem);
    }

    public void SelectEndProcess(byte Idx) {
        byte CorrectCount = 0;
        for(int i =0; i< ResList.Count; i++) {
            if(ResList[i].idx == 1 || ResList[i].Cate == 2) {
                CorrectCount++;
            }
        }
        PlayerControl.CurrentControl.Send_QAMission(Idx,CorrectCount,ResList);
        
    }

    public void GetRewardMsg( byte Idx) {
        for(int i =0; i< ShowRes.Count; i++) {
            if (Idx == ShowRes[i].Idx) {
                if (ShowRes[i].Kind == 1 && 
                    !PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(ShowRes[i].Allow)) {
                    MessageDialog.Show(182);
                    return;
                }
                byte correctNum = 0;
                if(ShowRes[i].Kind == 3|| ShowRes[i].Kind ==4) {
                    for (int k = 0; k < ResList.Count; k++) {
                        if (ResList[k].idx == 1 || ResList[k].Cate == 2) {
                            correctNum++;
                        }
                    }
                }
                ResList.Clear();

                MessageDialog.Show(181, 2, new string[] {
                    string.Format("{0}", ShowRes[i].RewordNum * (1+ correctNum)),
                    CStr.RewardKind[ShowRes[i].RKind] });

                return;
            }
        }
    }
    #endregion





    void Init() {
        int Platform = 0;
#if (UNITY_EDITOR_WIN || UNITY_ANDROID)
        Platform = 2;
#elif (UNITY_EDITOR_OSX || UNITY_IOS)
        Platform = 1;
#endif

        for(int i =0; i< TableData.GetList<R_admission>().Count; i++) {
            if(TableData.GetList<R_admission>()[i].Platform == Platform) {
                if (TableData.GetList<R_admission>()[i].Kind != 1) {
                    ADMission.Add(TableData.GetList<R_admission>()[i]);
                }
            }
        }
        QAData = TableData.GetList<R_QA>();
    }




    #region FinalSet
    public void FinalSet() {
        Finalidx = 11;
        ShowUIKind = 1;//최종화면
        NewDownload();
        SetDownload(Finalidx);
    }
    public R_admission GetFinalData {
        get {            
            return TableData.GetData<R_admission>(Finalidx);
        }
    }
    public List<R_admission> FinalRes {
        get {
            if(Final.Count == 0) {
                Final.Add(GetFinalData);
            }
            return Final;
        }
    }
    #endregion FinalSet





    #region Download
    public void NewDownload() {
        DownLoad.Clear();
    }
    public void SetDownload(byte idx) {
        int Platform = 0;
#if (UNITY_EDITOR_WIN || UNITY_ANDROID)
        Platform = 2;
#elif (UNITY_EDITOR_OSX || UNITY_IOS)
        Platform = 1;
#endif

        for (int i = 0; i < TableData.GetList<R_admission>().Count; i++) {
            if (TableData.GetList<R_admission>()[i].Platform == Platform && TableData.GetList<R_admission>()[i].Idx == idx) {
                DownLoad.Add(TableData.GetList<R_admission>()[i]);
            }
        }
        ShowRes.Clear();
        ShowRes.AddRange(DownLoad);
        ShowRes.Sort(SortIndex);
    }

    public int SortIndex(R_admission a, R_admission b) {
        return a.ShowIdx.CompareTo(b.ShowIdx);

    }
    #endregion





    #region FinishedMission
    public void CheckFinishedMission() {
        List<R_admission> NotFinish = new List<R_admission>();
        List<R_admission> FinishMission = new List<R_admission>();
        Final.Clear();
        Final.Add(GetFinalData);//항상나와야함.
        QAStatus tmp = QAStatus.none;
        for (int i = 0; i < ShowRes.Count; i++) {
           tmp = WorkRewardStatus(ShowRes[i]);   

            if(tmp != QAStatus.HasSgin && tmp != QAStatus.HasSgin_End && tmp != QAStatus.HaveApp_And_HaveReward) {
                NotFinish.Add(ShowRes[i]);
                if (ShowRes[i].Kind==1) {
                    Final.Add(ShowRes[i]);
                }
            } else {
                if (tmp != QAStatus.HasSgin_End )FinishMission.Add(ShowRes[i]);
            }
        }

        ShowRes.Clear();
        ShowRes.AddRange(NotFinish);
        NotFinish.Clear();
        NotFinish = null;
        if(FinishMission.Count !=0 ) {
            PlayerControl.CurrentControl.DoFinishedAsk(FinishMission);            
        }
        CommonObject<ClientListener>.Object.Send(ClientObserver.FinalMovie);
    }


    public bool CheckApkInstalled(string bundleID) {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);

        int num = installedPackages.Call<int>("size");
        for (int i = 0; i < num; i++) {
            AndroidJavaObject package = installedPackages.Call<AndroidJavaObject>("get", i);
            string pkgName = package.Get<string>("packageName");
            if (pkgName.CompareTo(bundleID) == 0) {  
                
                return true;
            }
        }
        return false;
    }

    public bool openPackage(string pkgName) {
        using (AndroidJavaClass up =
                   new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject ca =
                       up.GetStatic<AndroidJavaObject>("currentActivity")) {
                using (AndroidJavaObject packageManager =
                           ca.Call<AndroidJavaObject>("getPackageManager")) {
                    using (AndroidJavaObject launchIntent =
                               packageManager.Call<AndroidJavaObject>(
                                   "getLaunchIntentForPackage", pkgName)) {
                        if (launchIntent != null) {
                            ca.Call("startActivity", launchIntent);
                            return true;
                        }
                        return false;
                    }
                }
            }
        }

    }
    #endregion FinishedMission


    #region Public



    public int MissionNum {
        get {
            return ShowRes.Count;
        }
    }

    public List<R_admission> MissionData {
        get {
            return ShowRes;
        }
    }
    #endregion

    #region Quastion
    public List<R_QA> GetQuastion(byte QANo) {
        List<R_QA> Res = new List<R_QA>();
        for(int i =0; i< QAData.Count; i++) {
            if (QAData[i].Group== QANo) {
                Res.Add(QAData[i]);
            }
        }
        return Res;
    }
    #endregion Quastion

    #region FIX Sign
    public QAStatus WorkRewardStatus(R_admission ADdata) {
        PlayerData _player = PlayerControl.CurrentControl.PlayerData;
        
        string Prefs = string.Format("Mission_{0}", ADdata.Idx);
        int _missionData = PlayerPrefs.GetInt(Prefs);

        bool PersonalSign = _player.StaticSign.HasSign(ADdata.Allow);
        bool Over = _player.StaticSign.HasSign(ADdata.End);
        bool AppExist = false;
        AppExist = CheckApkInstalled(ADdata.InstID);
        if (!AppExist && Over ==false) {
            PlayerPrefs.SetInt(Prefs, 1);
            return QAStatus.NotAPP_And_NotReward;
        }

        if (AppExist && PersonalSign == false) {
            PlayerPrefs.SetInt(Prefs, 3);
            return QAStatus.HasSgin;
        }

        if (AppExist &&Over == false) {
            if (_missionData == 1 || _missionData == 2) {
                PlayerPrefs.SetInt(Prefs, 2);
                return QAStatus.HaveApp_And_NotReward;
            }
        }

        if (AppExist && Over) {                          
            if (_missionData == 2) {
                PlayerPrefs.SetInt(Prefs, 3);
                return QAStatus.HaveApp_And_HaveReward;
            } 
        }

        if (Over && _missionData == 0) {
            PlayerPrefs.SetInt(Prefs, 3);
            return QAStatus.HasSgin;
        }

        if (Over && _missionData == 3) {
            PlayerPrefs.SetInt(Prefs, 6);
            return QAStatus.HasSgin_End;
        }
        if (Over) {
            PlayerPrefs.SetInt(Prefs, 6);
            return QAStatus.HasSgin_End;
        }


        if (AppExist && Over == false && _missionData == 0) {
            PlayerPrefs.SetInt(Prefs, 3);
            return QAStatus.HaveApp_And_NotSign;
        }
        return QAStatus.none;
    }
    #endregion FIX Sign
}
