// Stand-in for Unity Ads (UnityEngine.Advertisements): ready once initialised; a show finishes at once.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }
        public static string GameId { get; private set; }
        /// <summary>The placements shown, in order.</summary>
        public static readonly List<string> ShownPlacements = new List<string>();

        static Advertisement()
        {
            EngineHost.Resetting += () =>
            {
                isInitialized = false;
                GameId = null;
                ShownPlacements.Clear();
            };
        }

        public static void Initialize(string gameId)
        {
            GameId = gameId;
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        /// <summary>Answers Finished through the callback at once (Failed before Initialize).</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (isInitialized)
            {
                ShownPlacements.Add(placementId);
            }
            showOptions.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
        }
    }
}
