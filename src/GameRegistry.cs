/*
 * Static tables of UI controller types that other code reads; they hold no state and need no call
 * order. UI lists every user-interface type known to the registry. UI_SortOrder groups a few of
 * those types into layers, and a type left out of it stays on the default layer. To add a new top
 * layer, append a SortOrder at the end of the array.
 */
using System;

// 註冊表：所有使用者介面類別與顯示順序
public class GameRegistry
{
    // 顯示順序群組
    public class SortOrder
    {
        /// <summary>
        /// Every type in this array shares its group's position in UI_SortOrder. For example,
        /// CommonUI and MessageUI share group 3, which sits above LoadingUI in group 2 and
        /// NewMessageUI in group 1.
        /// </summary>
        public Type[] UI;
    }

    // 所有使用者介面 (類別名稱即資產包名稱)
    public static Type[] UI = new Type[]
    {
        typeof(ADMissionUI),
        typeof(ADUI),
        typeof(AbRequestUI),
        typeof(ArtistInfoUI),
        typeof(BigMapUI),
        typeof(BuildingUI),
        typeof(BulletinUI),
        typeof(CardGameUI),
        typeof(CharacterDollUI),
        typeof(CharacterDollUIPrefab),
        typeof(CharacterEditUI),
        typeof(CharacterSearchUI),
        typeof(CharacterUI),
        typeof(ChatRoomUI),
        typeof(CommonUI),
        typeof(ContactUI),
        typeof(DescriptionUI),
        typeof(EditSongUI),
        typeof(ExchangeUI),
        typeof(FRecommendedUI),
        typeof(FansListUI),
        typeof(FileIPUI),
        typeof(FinalsBarrageUI),
        typeof(FinalsUI),
        typeof(FtpLoadingUI),
        typeof(GashaponUI),
        typeof(GiftBoxUI),
        typeof(GiftUI),
        typeof(ItemParcelUI),
        typeof(ItemSendUI),
        typeof(JalnoNorUI),
        typeof(JayBarUI),
        typeof(LeaderBoardUI),
        typeof(LiveUI),
        typeof(LoadingUI),
        typeof(LoginUI),
        typeof(MailBoxUI),
        typeof(MatchUI),
        typeof(MessageUI),
        typeof(NewMessageUI),
        typeof(OneByOneUI),
        typeof(PersonalStageUI),
        typeof(PhoneLoginUI),
        typeof(PicturePickUI),
        typeof(PlayGroundUI),
        typeof(RecommendUI),
        typeof(RecordVotingUI),
        typeof(RecordedVideoUI),
        typeof(RecruitPrefab),
        typeof(ShopTicketUI),
        typeof(SignUpUI),
        typeof(SystemPreferenceUI),
        typeof(TicketUI),
        typeof(VideoListUI),
        typeof(VideoPickUI),
    };

    // 顯示順序：索引越大越上層，未列出的介面為 0
    public static SortOrder[] UI_SortOrder = new SortOrder[]
    {
        // 主地圖與一般介面
        new SortOrder { UI = new Type[] { typeof(BigMapUI) } },
        // 邀請訊息
        new SortOrder { UI = new Type[] { typeof(NewMessageUI) } },
        // 讀取中
        new SortOrder { UI = new Type[] { typeof(LoadingUI) } },
        // 常駐介面與訊息對話框
        new SortOrder { UI = new Type[] { typeof(CommonUI), typeof(MessageUI) } },
    };
}
