    /// <summary>
    /// Holds one lazily created, shared record of the card game the player wants to play, the lock
    /// levels for entering it and seeing its scoreboard, and whether it has started. ResetAllData
    /// clears everything, while ResetDataWithOutStageInfo keeps the two chosen game ids.
    /// </summary>
    public class CardGameCanGetIn
    {
        /// <summary>
        /// Both lock fields start at 0, which equals GAME_LOCK_NOT_ENTER and
        /// SCOREBOARD_LOCK_NOT_SEE.
        /// </summary>
        public const int GAME_LOCK_NOT_ENTER = 0;//1.可以翻大卡但不能提示去玩猜先或是記憶抉擇
        public const int GAME_LOCK_CHOOSE_STAGE = 1;//2.提示該遊戲可以玩還是等等玩 但是不管點哪個都沒事。
        public const int GAME_LOCK_ENTER_GAME = 2;//3.提示該遊戲可以玩，點確定 就會進入該遊戲。
        public const int SCOREBOARD_LOCK_NOT_SEE = 0;
        public const int SCOREBOARD_LOCK_CAN_SEE = 1;


        public int cardGameIdWantToPlay;

        public int cardGameIdWantCostDimand;
        public int playCardGameLock;
        public int getIN;//看看有沒有YES的反應
        public int scoreBoardLock;
        public bool gameStart;//是否開始遊戲。

        private static CardGameCanGetIn _instance;
        public CardGameCanGetIn()
        {

        }

        public static CardGameCanGetIn Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CardGameCanGetIn();
                }
                return _instance;
            }
        }

        public void ResetAllData()
        {
            cardGameIdWantToPlay = 0;
            cardGameIdWantCostDimand = 0;
            playCardGameLock = GAME_LOCK_NOT_ENTER;
            getIN = 0;
            scoreBoardLock = SCOREBOARD_LOCK_NOT_SEE;
            gameStart = false;
        }

        /// <summary>
        /// Clears the same fields as ResetAllData except cardGameIdWantToPlay and
        /// cardGameIdWantCostDimand, so the chosen stage survives.
        /// </summary>
        public void ResetDataWithOutStageInfo()
        {
            playCardGameLock = GAME_LOCK_NOT_ENTER;
            getIN = 0;
            scoreBoardLock = SCOREBOARD_LOCK_NOT_SEE;
            gameStart = false;
        }
    }
