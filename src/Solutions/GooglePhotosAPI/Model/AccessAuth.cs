/*
 * Holds an OAuth token response in private serialized fields behind read-only properties, so
 * outside code can read the tokens but not change them. Field names keep the snake_case keys of
 * the JSON, so a serializer that matches fields by name can fill them. ExpiresIn is the lifetime
 * in seconds as received, not an absolute time.
 */
using System;
using UnityEngine;


namespace Solutions.GooglePhotosAPI.Model {
    class AccessAuth
    {

        [SerializeField]
        private string access_token;
        [SerializeField]
        private int expires_in;
        [SerializeField]
        private string refresh_token;
        [SerializeField]
        private string scope;
        [SerializeField]
        private string token_type;
        [SerializeField]
        private string id_token;

        /// <summary>
        /// The error fields sit beside the token fields, so one object can carry either outcome,
        /// and ToString prints neither of them.
        /// </summary>
        [SerializeField]
        private string error;
        [SerializeField]
        private string error_description;

        public string AccessToken => access_token;
        public int ExpiresIn => expires_in;
        public string RefreshToken => refresh_token;
        public string Scope => scope;
        public string TokenType => token_type;
        public string IdToken => id_token;
        public string Error => error;
        public string ErrorDescription => error_description;

        public override string ToString() => "Access Token: " + access_token + "\nExpires In: " + expires_in +
          "\nRefresh Token: " + refresh_token + "\nScope: " + scope + "\nToken Type: " + token_type + "\nId Token: " + IdToken + "\n";

    }
}
