using UnityEngine;
using Xunit;

public class UIStationTests
{
    [Fact]
    public void ClassCreatesRegisteredScreenAndShowsItOnceItsPrefabIsLoaded()
    {
        Harness.Reset();
        new GameObject("UIStation").AddComponent<UIStation>();
        Harness.Frames(1);

        LoadingUI ui = UIStation.Class<LoadingUI>();
        Assert.NotNull(ui);
        Assert.Equal("LoadingUI", ui.name);
        Assert.Same(ui, UIStation.Class<LoadingUI>());

        bool shown = false;
        ui.Show(() => shown = true);
        Harness.Until(() => ui.IsReady);
        Assert.True(shown);
        Assert.True(ui.Visible);
        Assert.True(ui.HasPrefabObject);
    }
}
