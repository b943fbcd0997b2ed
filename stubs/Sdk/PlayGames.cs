// Stand-ins for the engine's social API (UnityEngine.SocialPlatforms, Social) and Google Play Games
// (GooglePlayGames, GooglePlayGames.BasicApi): Authenticate signs a local player in, ReportScore
// keeps the best score per leaderboard, Activate makes Play Games the active platform and
// ShowLeaderboardUI logs the board's scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
        string userName { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }

    /// <summary>The platform the engine uses when no other is active.</summary>
    public class Local : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public ILocalUser localUser => this;
        public bool authenticated { get; private set; }
        public string userName => authenticated ? Environment.UserName : "";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!authenticated) { callback?.Invoke(false); return; }
            if (!scores.TryGetValue(board, out var best) || score > best) scores[board] = score;
            callback?.Invoke(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        internal static void Reset() => Active = new Local();
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform : Local
    {
        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>
        /// The configuration is ignored in this stub; the real platform builds its Play Games
        /// client from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration config) => Instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(new PlayGamesClientConfiguration());
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// In this stub this only writes the local best score to the log, unlike Play Games, which
        /// opens its leaderboard screen.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            scores.TryGetValue(board, out var best);
            Debug.Log("Leaderboard " + board + ": " + userName + " " + best);
        }
    }
}
