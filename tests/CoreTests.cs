/*
 * Tests that RRCore passes screen-size changes and the native overlay flag on to the game, and
 * that Encription gives its cipher and hash results as hex.
 */
using System.Text;
using UnityEngine;
using Xunit;

public class CoreTests : PlayerTest
{
    [Fact]
    public void ScreenResizeAndNativeOverlayReachTheGameThroughRRCoreMono()
    {
        Boot();
        int resizes = 0;
        RRCore.Instance.onScreenResize += () => resizes++;
        Screen.width = 1280;
        // One resize event per changed dimension: changing the width and then the height gives
        // counts of 1 and then 2.
        Run("frames 1");
        Assert.Equal(1, resizes);
        Screen.height = 720;
        Run("frames 2");
        Assert.Equal(2, resizes);

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        Time.timeScale = 0.5f;
        // While the override is set, a frame pauses audio and sets timeScale to 0. Clearing it
        // restores the 0.5 set before, so the earlier scale survives the override.
        ui.m_isXamlOverride = true;
        Run("frames 1");
        Assert.True(AudioListener.pause);
        Assert.Equal(0f, Time.timeScale);
        ui.m_isXamlOverride = false;
        Run("frames 1");
        Assert.False(AudioListener.pause);
        Assert.Equal(0.5f, Time.timeScale);
    }

    [Fact]
    public void EncriptionGivesTripleDesAndMd5AsHexAndReadsHexBack()
    {
        Assert.Equal("5B35F835B7024EC3", Encription.SimpleTripleDes("hello"));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encription.Md5Sum("abc"));
        Assert.Equal(Encoding.ASCII.GetBytes("hello"), Encription.StringToByteArray("68656C6C6F"));
    }
}
