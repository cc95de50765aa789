/*
 * Keeps one lazily created manager that filters the R_BarMission table into a daily list and an
 * achievement list, based on the player's static signs and sign counts. Init loads the table once.
 * SetDailyMission stores the day's mission numbers and rebuilds both lists through ResetData,
 * which also refills the mark lists that CheckResetMark and CheckReflashMark test later. Each
 * rebuild ends by sending BarMission to listeners. A reward text is held between GetRewardMsg and
 * ShowMsg, and CheckAndSend decides whether to call Send_ShareSuccess for mission 11.
 */
using System.Collections.Generic;

public class BarManager
    {
        private static BarManager _instance;

        private string GetReward;

        private BarManager()
        {
            Init();
        }

        /// <summary>
        /// The first access runs Init, so the table data and the current player must already be
        /// available.
        /// </summary>
        public static BarManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BarManager();
                }
                return _instance;
            }
        }

        public int DailyCount
        {
            get { return DailyList.Count; }
        }
        public int AchieveCount
        {
            get { return AchieveList.Count; }
        }
        /// <summary>
        /// Returns the live list, which ResetData clears and refills, so a caller holding it sees
        /// each rebuild.
        /// </summary>
        public List<R_BarMission> DailyMission
        {
            get { return DailyList; }
        }
        public List<R_BarMission> AchieveMission
        {
            get { return AchieveList; }
        }

        private List<R_BarMission> R_BarMissionList = new List<R_BarMission>();
         
        private List<R_BarMission> DailyList = new List<R_BarMission>();//每日任務
        private List<R_BarMission> AchieveList = new List<R_BarMission>();

        /// <summary>
        /// Holds mission numbers matched against each row's No.
        /// </summary>
        private List<byte> DailyIdx = new List<byte>();//每日任務索引 

        /// <summary>
        /// End marks that were still unset at the last rebuild.
        /// </summary>
        private List<ushort> ChkMarkList = new List<ushort>();
        /// <summary>
        /// The Mark of every table row.
        /// </summary>
        private List<ushort> ChkCMarkList = new List<ushort>();

        private void Init()
        {
            R_BarMissionList = TableData.GetList<R_BarMission>();
            ResetData();
        }

        /// <summary>
        /// Replaces the daily numbers. Mission 11 is appended only while its end mark is unset, and
        /// the search stops at the first row with that number.
        /// </summary>
        public void SetDailyMission(List<byte> _mission)
        {
            DailyIdx.Clear();
            DailyIdx.AddRange(_mission);
            for (int i = 0; i < R_BarMissionList.Count; i++)
            {
                if (R_BarMissionList[i].No == ShareMission)
                {
                    if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(R_BarMissionList[i].EndMark))
                    {
                        DailyIdx.Add(R_BarMissionList[i].No);
                        ShareData = R_BarMissionList[i];
                    }
                       
                    break;
                }
            }
            
            ResetData();
        }

        /// <summary>
        /// Rebuilds once, as soon as any end mark that was unset at the last rebuild is found set.
        /// </summary>
        public void CheckResetMark()
        {
            for(int i = 0; i < ChkMarkList.Count; i++)
            {
                if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(ChkMarkList[i]))
                {
                    ResetData();
                    return;
                }
            }
        }

        /// <summary>
        /// Sends BarReflash when the changed mark is the Mark of any table row.
        /// </summary>
        public void CheckReflashMark(ushort ChkMark)
        {
            if (ChkCMarkList.Contains(ChkMark))
            {
                CommonObject<ClientListener>.Object.Send(ClientObserver.BarReflash);
            }
        }

        public void GetRewardMsg(string iMsg)
        {
            GetReward = iMsg;
        }

        /// <summary>
        /// Only res 1 shows dialog 501 with the stored text as its one parameter. Any result clears
        /// the text.
        /// </summary>
        public void ShowMsg(byte res)
        {
            if (res == 1)
            {
                object[] para = new object[1];
                para[0] = GetReward;
                MessageDialog.ShowContent(501, para, null, null, null);
            }
            GetReward = string.Empty;
        }

        private void ResetData()
        {
            DailyList.Clear();
            AchieveList.Clear();
            ChkMarkList.Clear();
            ChkCMarkList.Clear();
            // Claimed achievements are collected here so they are appended after the unclaimed
            // ones.
            List<R_BarMission> cImgList = new List<R_BarMission>();

            // Act holds the Act of the last shown achievement row, so later rows in a run with the
            // same Act are skipped. Kind-2 rows with Act 0 are skipped until some other Act has
            // been shown.
            byte Act = 0;
            for (int i = 0; i < R_BarMissionList.Count; i++)
            {
                if (!PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(R_BarMissionList[i].EndMark))
                {
                    ChkMarkList.Add(R_BarMissionList[i].EndMark);
                }
                ChkCMarkList.Add(R_BarMissionList[i].Mark);
                // Rows of any other kind only contribute their marks.
                switch (R_BarMissionList[i].Kind)
                {
                    case 1:
                        if (DailyIdx.Contains(R_BarMissionList[i].No) && !PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(R_BarMissionList[i].EndMark))
                        {
                            DailyList.Add(R_BarMissionList[i]);
                        }
                        break;
                    case 2:
                        if (R_BarMissionList[i].Act != Act)
                        {
                            if (PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(R_BarMissionList[i].Mark) >= R_BarMissionList[i].MarkNum)//已達成
                            {
                                // A row is passed over only if it is reached, claimed, and
                                // followed by a row with the same Act. For rows with Act 1, 1, 2
                                // where the first is reached and claimed, the second row is shown,
                                // then the third. The last row is never passed over, and this
                                // guard keeps i + 1 inside the list.
                                if (i != R_BarMissionList.Count - 1)
                                {
                                    if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(R_BarMissionList[i].EndMark))//已領取
                                    {
                                        if (R_BarMissionList[i].Act == R_BarMissionList[i + 1].Act)
                                        {
                                            continue;
                                        }
                                    }
                                }
                            }
                            Act = R_BarMissionList[i].Act;
                            if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(R_BarMissionList[i].EndMark))//已領取
                            {
                                cImgList.Add(R_BarMissionList[i]);
                            }
                            else
                            {
                                AchieveList.Add(R_BarMissionList[i]);
                            }
                        }
                        break;
                }
            }
            AchieveList.AddRange(cImgList);

            // This also runs during construction, through Init.
            CommonObject<ClientListener>.Object.Send(ClientObserver.BarMission);
        }

        private const int ShareMission = 11;
        private R_BarMission ShareData;

        /// <summary>
        /// Finds the row itself if SetDailyMission has not cached it. Returns without sending if no
        /// row has No 11, if its end mark is set, or if its Mark count already reaches MarkNum.
        /// </summary>
        public void CheckAndSend()
        {
            if (ShareData == null)
            {
                for (int i = 0; i < R_BarMissionList.Count; i++)
                {
                    if (R_BarMissionList[i].No == ShareMission)
                    {
                        ShareData = R_BarMissionList[i];
                        break;
                    }
                }

            }

            if (ShareData == null)
            {
                return;
            }
            if (PlayerControl.CurrentControl.PlayerData.StaticSign.HasSign(ShareData.EndMark))
            {
                return;
            }

            if (PlayerControl.CurrentControl.PlayerData.StaticSignCount.GetCount(ShareData.Mark) >= ShareData.MarkNum)
            {
                return;
            }
            PlayerControl.CurrentControl.Send_ShareSuccess();
        }
}
