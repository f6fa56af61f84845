// Stand-ins for the ad service (UnityADManager) and Google Play Games sign-in and leaderboards
// (GooglePGS), which have no host here: each logs what it would show, and holds no canned answer.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityADManager
{
    public static UnityADManager instance = new UnityADManager();

    public event EventHandler OnVideoRewarded;

    /// <summary>Plays the rewarded video; it counts as watched once it has played.</summary>
    public void ShowRewarded()
    {
        Debug.Log("ad: rewarded video watched");
        OnVideoRewarded?.Invoke(this, EventArgs.Empty);
    }

    public void ShowInterstitial()
    {
        Debug.Log("ad: interstitial");
    }
}

public class GooglePGS
{
    public static GooglePGS instance = new GooglePGS();

    readonly Dictionary<string, int> best = new Dictionary<string, int>();

    public bool IsAuthenticate { get; private set; }

    /// <summary>Records the player's best on that board, when signed in.</summary>
    public void SubmitScore(int score, string board)
    {
        if (!IsAuthenticate) return;
        best[board] = Math.Max(score, best.GetValueOrDefault(board));
        Debug.Log("leaderboard: submitted " + score + " to " + board);
    }

    public void SubmitScoreWithShowLeaderboardUI(int score, string board)
    {
        IsAuthenticate = true;
        Debug.Log("leaderboard: signed in");
        SubmitScore(score, board);
        ShowLeaderboardUI();
    }

    public void ShowLeaderboardUI()
    {
        foreach (var pair in best) Debug.Log("leaderboard: " + pair.Key + " best " + pair.Value);
    }
}
