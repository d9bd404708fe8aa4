using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests : GameTest
{
    [Fact]
    public void J1_SplashAsksForABannerAndLoadsTheMenuBehindItsSlider()
    {
        Slider slider = Get<SplashManager>().loadingSlider;
        Run("wait 0.04");
        Assert.True(slider.value > 0);
        Run("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.Null(Get<SplashManager>());
        Assert.False(slider);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Ads: banner requested", Printed());
    }
}
