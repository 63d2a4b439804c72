// Stand-in for Google Play Games' PlayGamesPlatform: the social platform that Activate makes Social's
// active one (sign-in, achievements and UIs as Unity's Local, kept and printed), plus SignOut,
// IncrementAchievement, the saved-games client and the real-time client.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform instance;
        private static bool debugLogEnabled;

        /// <summary>The steps added so far to incremental achievements, by id.</summary>
        public readonly Dictionary<string, int> incremented = new Dictionary<string, int>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static bool DebugLogEnabled
        {
            get { return debugLogEnabled; }
            set
            {
                Console.WriteLine("[GPGS] DebugLogEnabled = " + value);
                debugLogEnabled = value;
            }
        }

        public ISavedGameClient SavedGame { get; private set; }

        public RealTimeMultiplayerClient RealTime { get; private set; }

        private PlayGamesPlatform()
        {
            SavedGame = new SavedGameClient(this);
            RealTime = new RealTimeMultiplayerClient();
        }

        /// <summary>
        /// The configuration is only printed and then dropped here, while the real
        /// InitializeInstance keeps it for the platform that Activate brings up.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Console.WriteLine("[GPGS] InitializeInstance saved games " + (configuration.EnableSavedGames ? "on" : "off"));
        }

        public static PlayGamesPlatform Activate()
        {
            Console.WriteLine("[GPGS] Activate");
            Social.Active = Instance;
            return Instance;
        }

        public void SignOut()
        {
            Console.WriteLine("[GPGS] SignOut");
            user.authenticated = false;
        }

        /// <summary>
        /// Steps are summed in memory and the callback gets true at once, while the real client
        /// sends the increment to the Play Games service and answers later.
        /// </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int total;
            incremented.TryGetValue(achievementID, out total);
            incremented[achievementID] = total + steps;
            Console.WriteLine("[GPGS] IncrementAchievement " + achievementID + " +" + steps + " = " + incremented[achievementID]);
            if (callback != null)
                callback(true);
        }
    }

    /// <summary>
    /// The hidden object that runs the platform's later callbacks on the engine's frames.
    /// </summary>
    internal class PlayGamesHelperObject : MonoBehaviour
    {
        private static PlayGamesHelperObject instance;

        public static PlayGamesHelperObject Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("PlayGamesHelperObject");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<PlayGamesHelperObject>();
                }
                return instance;
            }
        }
    }
}
