// Stand-in for Facebook.Unity.AccessToken: the token of the signed-in user, readable by the sign-in service.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        private const string Prefix = "fbtoken:";

        public AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            TokenString = Prefix + userId;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        /// The user a token was issued for, or null when it is not a token of this service.
        internal static string UserIdOf(string tokenString)
        {
            return tokenString != null && tokenString.StartsWith(Prefix) && tokenString.Length > Prefix.Length
                ? tokenString.Substring(Prefix.Length)
                : null;
        }
    }
}
