// Stand-in for the ads service (UnityEngine.Advertisements) and the sign-in and leaderboard
// service (Social, UnityEngine.SocialPlatforms): no network; each ad or report prints one line.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) { isInitialized = true; }

        /// <summary>Ready once initialised: this stand-in always has an ad to show.</summary>
        public static bool IsReady(string placementId) { return isInitialized; }

        /// <summary>Stands for the ad being watched to its end.</summary>
        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log("Ad shown: " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log(string.Format("ReportScore {0} to {1}", score, board));
            callback(localUser.authenticated);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log(string.Format("ReportProgress {0} {1}", achievementID, progress));
            callback(localUser.authenticated);
        }
    }
}
