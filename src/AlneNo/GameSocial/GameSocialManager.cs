/*
 * Wraps Unity's Social API as a singleton: Init starts local-user authentication, whose callback
 * records the result that IsUserLogin later returns, and the other methods open the platform
 * achievements or leaderboard UI or report scores and achievement progress, logging each outcome.
 */
using UnityEngine;

namespace AlneNo.GameSocial {
    public static class GameSocialConfig {
        /// <summary>
        /// Leaderboard IDs for the board argument of ReportScore; static fields rather than
        /// constants, so they can be changed at run time.
        /// </summary>
        public static string BOARD_ID_LEVEL = "grp.wclevels";
        public static string BOARD_ID_SCORE = "grp.wcscores";
    }

    public class GameSocialManager : SolrotixUtils.SingletonMonoBehaviour<GameSocialManager>, IGameSocialManager {

        /// <summary>
        /// Stays false until OnAuthenticated runs, so IsUserLogin reports false before Init's
        /// authentication finishes or if it fails.
        /// </summary>
        private bool hasLogin = false;
        private string userInfo = null;

        void Start() {
        }

        public void Init() {
            Social.localUser.Authenticate(OnAuthenticated);
        }

        public bool IsUserLogin() {
            return hasLogin;
        }

        void OnAuthenticated(bool success) {
            hasLogin = success;
            Debug.Log("*** HandleAuthenticated: success = " + success);
        }

        #region Report score and achievement
        // Show Achievements UI
        public void ShowAchievementsUI() {
            Social.ShowAchievementsUI();
        }

        // Show Leaderboard UI
        public void ShowLeaderboardUI() {
            Social.ShowLeaderboardUI();
        }
        
        public void ReportScore(long score, string board)
        {
            Social.ReportScore(score, board, OnScoreReported);
        }

        public void ReportProgress(string achievementID, double progress) {
            Social.ReportProgress(achievementID, progress, OnProgressReported);
        }
        #endregion

        void OnGUI() {
        }

        void OnScoreReported(bool success) {
            Debug.Log("*** HandleScoreReported: success = " + success);
        }

        void OnProgressReported(bool success) {
            Debug.Log("*** HandleProgressReported: success = " + success);
        }
    }
}
