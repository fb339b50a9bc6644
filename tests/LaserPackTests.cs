/*
 * Exercises the TwoDLaserPack demo components one at a time. Each test builds a bare GameObject,
 * attaches the component together with the references it needs, and then issues click commands
 * through Run. It checks either the active scene's build index or the lasers' active flags.
 */
using TwoDLaserPack;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The TwoDLaserPack demo scripts, which no scene of this program holds, each on an object.</summary>
public class LaserPackTests : GameTest
{
    static void NextDemoButton()
    {
        var go = new GameObject("NextDemo");
        // The Button lives on the same object as the navigation script, so clicking NextDemo
        // reaches that button.
        go.AddComponent<DemoSceneNavigation>().buttonNextDemo = go.AddComponent<Button>();
        // One frame lets the new component start before any click arrives.
        Host.Frame();
    }

    [Fact]
    public void NextDemoLoadsTheNextSceneAndWrapsAfterTheLast()
    {
        NextDemoButton();
        Run("click NextDemo");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Loading a scene drops the first object, so a new button is built; the second click wraps
        // from index 1 back to 0.
        NextDemoButton();
        Run("click NextDemo");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ClickTogglesBothLasersOnlyWithTheMouseButtonDown()
    {
        var go = new GameObject("Laser");
        var toggle = go.AddComponent<DemoToggleLaserActive>();
        toggle.lineLaserRef = go.AddComponent<LineBasedLaser>();
        toggle.spriteLaserRef = go.AddComponent<SpriteBasedLaser>();
        // Hovering without a pressed mouse button must leave both lasers off.
        go.SendMessage("OnMouseOver");
        Assert.False(toggle.lineLaserRef.laserActive);
        Run("click Laser");
        Assert.True(toggle.lineLaserRef.laserActive && toggle.spriteLaserRef.laserActive);
        Run("click Laser");
        Assert.False(toggle.lineLaserRef.laserActive || toggle.spriteLaserRef.laserActive);
    }
}
