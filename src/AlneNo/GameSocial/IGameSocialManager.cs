// The game's social service interface: sign-in, achievements and leaderboards, as GameSocialManager offers them.
namespace AlneNo.GameSocial
{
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
