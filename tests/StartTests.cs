/*
 * Drives the game from launch by building a World, letting it run, reading the screen as text, and
 * sending host commands. The tests then check player fields and the save file. The second fact
 * replays a scripted command file and taps buttons to finish the tutorial.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Scripts.Manager;
using UnityEngine;
using Xunit;

/// <summary>Launch and the opening tutorial.</summary>
public class StartTests
{
    [Fact]
    public void LaunchShowsHomePageWithHeaderAndStoryThenSaves()
    {
        var culture = CultureInfo.CurrentCulture;
        // A culture that writes decimals with a comma checks that master tables parse numbers
        // regardless of the current culture. The saved culture is restored once World is built.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        using (var w = new World())
        {
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(3f, MasterTableBase<MasterHeroe>.instatnce.AllDic["1"].MaxExpSpeed);
            w.Wait(3);
            // Screen gives a text snapshot of the UI as name: "text" pairs, which the Contains
            // checks search.
            var screen = w.Screen();
            Assert.Contains("headerRankTxt: \"ランク　剣士\"", screen);
            Assert.Contains("headerPointTxt: \"100G\"", screen);
            Assert.Contains("headerNameTxt: \"1代目\"", screen);
            Assert.Contains("headerExpTxt: \"0/100\"", screen);
            Assert.Contains("twitterBtn", screen);
            Assert.Contains("descTxt: \"世界が平和", screen);
            Assert.Equal("Main", Application.loadedLevelName);
            Assert.Equal(1, World.Player.heroID);
            // Quitting through the host is expected to write game.dat into the world's directory.
            w.Host.Command("quit");
            Assert.True(File.Exists(Path.Combine(w.Dir, "game.dat")));
        }
    }

    [Fact]
    public void TutorialPlaysThroughToSceneOneOverThenTheShopEndsIt()
    {
        using (var w = new World())
        {
            // Each line of tutorial.txt except "screen" goes to the host and must return an empty
            // string without adding to Engine.Errors.
            foreach (var line in File.ReadAllLines("tutorial.txt").Where(l => l != "screen"))
            {
                Assert.Equal(string.Empty, w.Host.Command(line));
                Assert.Empty(Engine.Errors);
            }
            Assert.Equal(TSType.scene1Over, World.Player.tutorialStep);
            Assert.Equal(2, World.Player.heroID);
            Assert.Equal(1, World.Player.deadCount);
            Assert.Equal(300, World.Player.point);
            Assert.Equal(1, World.Player.handleItem["1"]);
            // Reaching the shop page from home is what moves the tutorial from scene1Over to over.
            w.Tap("homePageBtn");
            w.Tap("shopPageBtn");
            Assert.Equal(TSType.over, World.Player.tutorialStep);
        }
    }
}
