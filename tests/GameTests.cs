/*
 * Exercises the main scene through the Play helpers. Each test opens the scene with wiped saved
 * settings and a fixed seed, sends commands and timed waits, then checks named scene objects,
 * saved settings and the engine log. Several tests loop by placing the current piece in the first
 * slot with a free spot for it, so their path follows the seeded deal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void GameStartsFromSavedProgressWithTheHud()
    {
        Open("main");
        // With no saved settings the HUD starts at level 1 with level 2 next, a score of 0 and an
        // empty progress bar.
        Assert.Equal(new[] { "1", "2", "0" }, new[] { Text("Level"), Text("NextLevel"), Text("Score") });
        Assert.Equal(0, Find("ProgressBar").GetComponent<Image>().fillAmount);
        Assert.NotNull(Find("NextPiece").GetComponent<Image>().sprite);
        Assert.Null(Find("RatePrompt"));

        // Open wipes saved settings first, so this start sees only level 3 and a target of 55, and
        // unlike the default start it shows the rate prompt.
        Open("main", ("currentLevel", 3), ("levelScoreCompleted", 55));
        Assert.Equal("3", Text("Level"));
        Assert.NotNull(Find("RatePrompt"));
    }

    [Fact]
    public void TheDealtPieceIsTheOnePreviewed()
    {
        Open("main");
        for (int i = 0; i < 3; i++)
        {
            // Read before placing, since placing deals a new piece whose tag must match this
            // preview.
            string previewed = Find("NextPiece").GetComponent<Image>().sprite.name;
            Assert.Equal("pieceCurrent", Find("currentPiece").transform.parent.gameObject.name);
            PlaceInFirstFreeSlot();
            Assert.Equal(previewed, Find("currentPiece").tag);
        }
    }

    [Fact]
    public void FreeSpotAttachesAndScoresTakenSpotSendsThePieceBack()
    {
        Open("main");
        int score = 0;
        var placed = new HashSet<bool>();
        string taken;
        // Loops until the current piece's spot is taken in some slot and both a one-part and a
        // two-part piece have been placed, at which point the set holds true and false; taken ends
        // as the slot to send the piece to.
        while ((taken = Scenes.Slots.FirstOrDefault(slot => Taken(slot)[Find("currentPiece").tag])) == null || placed.Count < 2)
        {
            bool twoParts = Find("currentPiece").tag.StartsWith("two");
            PlaceInFirstFreeSlot();
            Assert.True(Logged("sound correctPlace"));
            // Tags starting with two score 2 and others score 1, so a single piece then a two-part
            // piece gives 1 then 3.
            Assert.Equal(score += twoParts ? 2 : 1, int.Parse(Text("Score")));
            AssertCountsMatchBoard();
            placed.Add(twoParts);
            Engine.Log.Clear();
        }
        // Held before sending, because the rejected piece must be this same object, returned under
        // pieceCurrent.
        var piece = Find("currentPiece");
        Place(taken);
        Do("wait 1");
        Assert.Equal(new Vector2(0, -600), (Vector2)piece.transform.localPosition);
        Assert.Equal("pieceCurrent", piece.transform.parent.gameObject.name);
        Assert.Single(Engine.Log, "sound wrongPlace");
        Assert.Equal(score, int.Parse(Text("Score")));
    }

    [Fact]
    public void EightPartsCompleteASlotAndReleaseIt()
    {
        Open("main");
        while (Find("top_place_CompletePiece") == null)
            PlaceInFirstFreeSlot();
        Assert.True(Logged("sound completeOnePart"));
        // Completion leaves top_place with three children and all its spots free.
        Assert.Equal(3, Find("top_place").transform.childCount);
        Assert.DoesNotContain(true, Taken("top_place").Values);
        AssertCountsMatchBoard();
    }

    [Fact]
    public void FullBarCompletesTheLevel()
    {
        GooglePGS.instance = new GooglePGS();
        GooglePGS.instance.SubmitScoreWithShowLeaderboardUI(0, "YOUR_LEADERBOARD_ID");
        MenuManager.HighestScore = 0;
        // This is level 1 with a target of 2, and a two-part piece can push the score past 2, so
        // the final score is read rather than assumed.
        Open("main", ("currentLevel", 1), ("levelScoreCompleted", 2));
        while (int.Parse(Text("Score")) < 2)
            PlaceInFirstFreeSlot();
        Do("wait 1");
        int score = int.Parse(Text("Score"));
        foreach (var shown in new[] { "LevelCompleted", "PromoApp", "CompleteLevel_1", "CompleteLevel_2", "CompleteLevel_3" })
            Assert.NotNull(Find(shown));
        // Exactly one interstitial ad is expected, and the highest score, reset to 0 above, must
        // rise to the final score.
        Assert.Single(Engine.Log, "ad: interstitial");
        Assert.True(Logged("leaderboard: submitted " + score + " to YOUR_LEADERBOARD_ID"));
        Assert.Equal(score, MenuManager.HighestScore);
    }

    [Fact]
    public void NextLevelGrowsTheTargetAndReloads()
    {
        Open("main", ("currentLevel", 2), ("levelScoreCompleted", 37));
        Do("ManagerGame.NextLevel");
        // Advancing from level 2 saves level 3 and grows the target from 37 to 55 before the
        // reload.
        Assert.Equal(55, PlayerPrefs.GetInt("levelScoreCompleted"));
        Assert.Equal(3, PlayerPrefs.GetInt("currentLevel"));
        Do("wait 0.1");
        Assert.Equal("3", Text("Level"));
        Assert.Equal(55, Find("ManagerGame").GetComponent<ManagerGame>().levelScoreCompleted);
    }

    [Fact]
    public void APieceWithNoFreeSpotEndsTheGame()
    {
        Open("main");
        while (Find("OutOfMoves") == null)
        {
            PlaceInFirstFreeSlot();
            AssertCountsMatchBoard();
        }
        // The game ends only when every slot has the current piece's spot taken, and the game-over
        // menu appears only after a delay.
        Assert.All(Scenes.Slots, slot => Assert.True(Taken(slot)[Find("currentPiece").tag]));
        Assert.Null(Find("GameOverMenu"));
        Engine.Log.Clear();
        Do("wait 2.1");
        Assert.Null(Find("OutOfMoves"));
        Assert.Equal(Text("Score"), Find("GameOverMenu").transform.GetChild(0).GetComponent<Text>().text);
        Assert.NotNull(Find("PromoApp"));
        Assert.Single(Engine.Log, "ad: interstitial");
    }

    [Fact]
    public void PauseContinueReplayAndHome()
    {
        Open("main");
        Do("ManagerGame.PauseMenu");
        Assert.NotNull(Find("PauseMenu"));
        Do("ManagerGame.Continue");
        Assert.Null(Find("PauseMenu"));

        Place("top_place");
        // Replay clears placed pieces within a short wait, while ReplayBtn below still shows them
        // after half a second and clears them within a second more.
        Do("ManagerGame.Replay", "wait 0.04");
        Assert.Null(Find("attached_piece"));

        Place("top_place");
        Do("ManagerGame.ReplayBtn", "wait 0.5");
        Assert.NotNull(Find("attached_piece"));
        Do("wait 1");
        Assert.Null(Find("attached_piece"));

        Do("ManagerGame.HomeBtn", "wait 1.5");
        Assert.Equal("menu", Engine.Scene);
    }

    [Fact]
    public void TrashToolClearsOneSlotAfterARewardedAd()
    {
        Open("main");
        Place("top_place");
        var tool = Find("BrokenController").GetComponent<BrokenController>();
        var marker = Find("top_place").transform.GetChild(2).gameObject;
        Do("BrokenController.TrashBtnClick", "wait 0.02");
        Assert.True(Logged("ad: rewarded video watched"));
        Assert.NotNull(Find("Ready"));

        Do("BrokenController.TrashBtnClick");
        // top_place, which holds a part, shows its marker while the empty left_place does not;
        // clicking again hides it and returns to CanBroken.
        Assert.True(marker.activeSelf);
        Assert.False(Find("left_place").transform.GetChild(2).gameObject.activeSelf);
        Do("BrokenController.TrashBtnClick");
        Assert.False(marker.activeSelf);
        Assert.Equal(BrokenStatus.CanBroken, tool.Status);

        // Clearing a slot keeps its three children, dims the button and uses the tool up, so later
        // clicks log nothing.
        Do("BrokenController.TrashBtnClick", "ManagerGame.PlaceClicked top_place", "wait 0.02");
        Assert.NotNull(Find("top_place_CleanPiece"));
        Assert.Equal(3, Find("top_place").transform.childCount);
        Assert.Same(marker, Find("top_place").transform.GetChild(2).gameObject);
        AssertCountsMatchBoard();
        Assert.Equal(0.3f, Find("TrashButton").GetComponent<CanvasGroup>().alpha);
        Engine.Log.Clear();
        Do("BrokenController.TrashBtnClick");
        Assert.Empty(Engine.Log);
        Assert.Equal(BrokenStatus.BrokenUsed, tool.Status);
    }

    [Fact]
    public void EverySceneFadesInAndButtonsFadeOutFirst()
    {
        Open("main");
        Assert.True(Engine.Fade > 0.9f);
        Do("wait 2");
        Assert.Equal(0, Engine.Fade);
        // HomeBtn fades out first: at 0.7 seconds the scene is still main and mostly faded, and by
        // 1.3 the menu has loaded and is fading in.
        Do("ManagerGame.HomeBtn", "wait 0.7");
        Assert.True(Engine.Fade > 0.5f);
        Assert.Equal("main", Engine.Scene);
        Do("wait 0.6");
        Assert.Equal("menu", Engine.Scene);
        Assert.True(Engine.Fade > 0.8f);
    }
}
