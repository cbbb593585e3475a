// Stands in for the social-profile plug-in (Soomla.Profile): it records and logs the sign-in.
using UnityEngine;

namespace Soomla
{
    public class Reward { }
}

namespace Soomla.Profile
{
    public enum Provider
    {
        GOOGLE,
    }

    public static class SoomlaProfile
    {
        public static bool initialized;
        public static Provider? loggedInWith;

        public static void Initialize()
        {
            initialized = true;
            Debug.Log("SoomlaProfile: initialized");
        }

        /// <summary>
        /// Sign-in succeeds at once here, and the payload and reward are ignored.
        /// </summary>
        public static void Login(Provider provider, string payload, Reward reward)
        {
            loggedInWith = provider;
            Debug.Log("SoomlaProfile: signed in with " + provider);
        }
    }
}
