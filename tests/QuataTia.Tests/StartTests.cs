using UnityEngine;
using Xunit;

// 啟動：第一個場景 → 檔案更新與資料表 → 登入畫面 → 帳號登入 → 主地圖
public class StartTests
{
    [Fact]
    public void LoginWithAccountReachesTheMainMapWithThePlayersData()
    {
        Harness.Boot();
        Harness.Run("click [ic_Button_2]");  // 接受使用條款
        Harness.Run("type ic_Account alice");
        Harness.Run("type ic_Password secret");
        Harness.Run("click ic_UserLogin");

        string login = Harness.Received(1, 1);
        BigMapUI map = null;
        Harness.Until(() => UIStation.Exist<BigMapUI>() && (map = UIStation.Class<BigMapUI>()).IsReady, 30);
        Assert.True(Login.Instance.IsLoginSucceed);
        Assert.Equal("alice", PlayerControl.CurrentControl.PlayerData.AliasName);
        Assert.Equal(100u, PlayerControl.CurrentControl.PlayerData.Diamond);
        Assert.NotNull(map.bigmap);
    }
}
