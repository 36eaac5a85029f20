namespace AlneNo.GameSocial
{
    /// <summary>
    /// Social service interface: sign-in, achievements and leaderboards, as GameSocialManager
    /// offers them.
    /// </summary>
    public interface IGameSocialManager
    {
        void Init();
        bool IsUserLogin();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void ReportScore(long score, string board);
        void ReportProgress(string achievementID, double progress);
    }
}
