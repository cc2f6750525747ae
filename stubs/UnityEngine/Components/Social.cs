// Stand-in for UnityEngine.Social (sign-in): no platform account here, so authentication and score reports report failure.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new SocialPlatforms.Impl.LocalUser();
        public static void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
    }
}
