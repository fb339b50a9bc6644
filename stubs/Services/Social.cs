// Stands in for Unity's Social API (UnityEngine.Social): the leaderboard can't open here, so it is logged.
namespace UnityEngine
{
    public static class Social
    {
        public static void ShowLeaderboardUI() => Debug.Log("Social: the leaderboard would open");
    }
}
