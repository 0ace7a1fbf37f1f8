// Stand-in for Google Play Games (PlayGamesPlatform) and Unity's Social API: sign-in never
// succeeds here, and the leaderboard prints a line instead of opening.
using System;

namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate() { }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();

        public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard: not signed in"); }
    }

    public class LocalUser
    {
        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback) { callback(false); }
    }
}
