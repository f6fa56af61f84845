/*
 * Exercises the menu and collections scenes through the Play helpers: opening with saved settings,
 * button commands, timed scene changes, the saved sound flag and its effect on the main game, the
 * leaderboard flow, and a locked collection gated by a saved promotion flag.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MenuOpensWithSavedLevelAndSoundAndFadesIn()
    {
        Open("menu");
        Assert.Equal("Level 1", Text("Level"));
        Assert.Equal("soundON", Find("Sound").GetComponent<Image>().sprite.name);
        // The menu itself writes collection 1, since Open wiped every saved setting.
        Assert.Equal(1, PlayerPrefs.GetInt("currentCollection"));
        Assert.True(Engine.Fade > 0.9f);
        Do("wait 2");
        Assert.Equal(0, Engine.Fade);

        // A saved sound of 1 means muted.
        Open("menu", ("currentLevel", 4), ("sound", 1));
        Assert.Equal("Level 4", Text("Level"));
        Assert.Equal("soundOFF", Find("Sound").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PlayClicksFadesOutThenLoadsMain()
    {
        Open("menu");
        // The two-second wait lets the fade-in finish; the scene still shows menu 0.7 seconds
        // after the click and main by 1.3.
        Do("wait 2", "MenuManager.PlayBtn");
        Assert.True(Logged("sound click"));
        Do("wait 0.7");
        Assert.Equal("menu", Engine.Scene);
        Assert.True(Engine.Fade > 0.5f);
        Do("wait 0.6");
        Assert.Equal("main", Engine.Scene);
    }

    [Fact]
    public void CollectionsAndBackChangeScenes()
    {
        Open("menu");
        Do("MenuManager.CollecttionBtn", "wait 1.5");
        Assert.Equal("collections", Engine.Scene);
        Do("MenuManager.BackButton", "wait 1.5");
        Assert.Equal("menu", Engine.Scene);
    }

    [Fact]
    public void SoundButtonFlipsIconSavesAndMutesMenuAndGame()
    {
        Open("menu");
        Do("MenuManager.SoundBtn");
        Assert.Equal("soundOFF", Find("Sound").GetComponent<Image>().sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Do("wait 0.1");
        Engine.Log.Clear();
        // Muting carries into the main scene through the saved flag, so placing a piece there logs
        // no sound.
        Do("MenuManager.PlayBtn", "wait 1.5");
        Place("top_place");
        Assert.Equal("main", Engine.Scene);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("sound"));

        Open("menu", ("sound", 1));
        Do("MenuManager.SoundBtn");
        // Unmuting logs no click on that press, but the next button does after the short wait.
        Assert.False(Logged("sound click"));
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal("soundON", Find("Sound").GetComponent<Image>().sprite.name);
        Do("wait 0.1", "MenuManager.CollecttionBtn");
        Assert.True(Logged("sound click"));
    }

    [Fact]
    public void LeaderboardSubmitsHighestScoreUntilSignedInThenShowsIt()
    {
        GooglePGS.instance = new GooglePGS();
        MenuManager.HighestScore = 12;
        Open("menu");
        // With a highest score of 12, the first press submits it and shows the board; the same
        // instance then shows the board without submitting from the main scene, whose opening
        // cleared the log.
        Do("MenuManager.LeaderboardBtn");
        Assert.True(Logged("leaderboard: submitted 12 to YOUR_LEADERBOARD_ID"));
        Assert.True(Logged("leaderboard: YOUR_LEADERBOARD_ID best 12"));

        Open("main");
        Do("ManagerGame.LeaderboardBtn");
        Assert.False(Logged("leaderboard: submitted 12 to YOUR_LEADERBOARD_ID"));
        Assert.True(Logged("leaderboard: YOUR_LEADERBOARD_ID best 12"));
    }

    [Fact]
    public void MenuSavesItsIapFlagEachFrameAndNoAdsClicks()
    {
        Open("menu");
        Do("MenuManager.NoAds");
        Assert.True(Logged("sound click"));
        // The -1 default shows the menu wrote 0 on opening; setting the field and waiting briefly
        // saves 1.
        Assert.Equal(0, PlayerPrefs.GetInt("enableIAP", -1));
        Find("MenuManager").GetComponent<MenuManager>().enableIAP = true;
        Do("wait 0.02");
        Assert.Equal(1, PlayerPrefs.GetInt("enableIAP"));
    }

    [Fact]
    public void CollectionsShowLockedUntilThePromotionFlagIsSaved()
    {
        Open("collections");
        // Collection 3 shows as locked unless the saved promotion flag is 1.
        Assert.NotNull(Find("Collection 3 locked"));
        Assert.Null(Find("Collection 3"));
        Open("collections", ("IsDownloadPromotionGame", 1));
        Assert.Null(Find("Collection 3 locked"));
        Assert.NotNull(Find("Collection 3"));
    }

    [Fact]
    public void ChosenCollectionIsSavedAndDealt()
    {
        Open("collections");
        Do("MenuManager.ChooseCollection 2", "wait 1.5");
        Assert.Equal("main", Engine.Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("currentCollection"));
        var piece = Find("currentPiece").transform;
        // A current piece without its own image has its first two children checked instead; each
        // sprite name is the part's tag plus _2 for collection 2.
        var parts = piece.GetComponent<Image>() != null ? new[] { piece } : new[] { piece.GetChild(0), piece.GetChild(1) };
        Assert.All(parts, part => Assert.Equal(part.tag + "_2", part.GetComponent<Image>().sprite.name));
    }

    [Fact]
    public void LockedCollectionOffersThePromotionUntilUnlocked()
    {
        Open("collections");
        // Without the flag, choosing the locked collection shows the promotion and stays in
        // collections with collection 1; with the flag, the choice is saved and main loads.
        Do("MenuManager.ChooseCollectionLock 3", "wait 1.5");
        Assert.NotNull(Find("SpecialPromotion"));
        Assert.Equal("collections", Engine.Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("currentCollection"));

        Open("collections", ("IsDownloadPromotionGame", 1));
        Do("MenuManager.ChooseCollectionLock 3", "wait 1.5");
        Assert.Equal("main", Engine.Scene);
        Assert.Equal(3, PlayerPrefs.GetInt("currentCollection"));
    }
}
