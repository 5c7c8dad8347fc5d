using System;

namespace Solutions.GooglePhotosAPI {
    /// <summary>
    /// The app's OAuth client registration. It is a setting, not a constant: the GOOGLE_CLIENT_ID
    /// environment variable (or an assignment before sign-in) gives it; empty unless set.
    /// </summary>
    public static class PrivateVars {
        public static string googleClientId = Environment.GetEnvironmentVariable("GOOGLE_CLIENT_ID") ?? string.Empty;
    }
}
