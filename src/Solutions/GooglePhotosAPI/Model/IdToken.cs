/*
 * Holds the decoded claims of an ID token in private serialized string fields behind read-only
 * properties. The field names match the JSON claim keys, so a serializer that matches fields by
 * name can fill them.
 */
using UnityEngine;

namespace Solutions.GooglePhotosAPI.Model {
    class IdToken {
        [SerializeField]
        private string iss;
        [SerializeField]
        private string at_hash;
        /// <summary>
        /// Kept as text rather than bool, so callers must compare the string.
        /// </summary>
        [SerializeField]
        private string email_verified;
        [SerializeField]
        private string sub;
        [SerializeField]
        private string azp;
        [SerializeField]
        private string email;
        [SerializeField]
        private string aud;
        /// <summary>
        /// iat and exp are strings too, so they must be parsed before being compared with a number
        /// such as Utils.Now.
        /// </summary>
        [SerializeField]
        private string iat;
        [SerializeField]
        private string exp;
        [SerializeField]
        private string nonce;
        [SerializeField]
        private string hd;
        [SerializeField]
        private string name;

        public string Iss => iss;
        public string AtHash => at_hash;
        public string EmailVerified => email_verified;
        public string Sub => sub;
        public string Azp => azp;
        public string Email => email;
        public string Name => name;
        public string Aud => aud;
        public string Iat => iat;
        public string Exp => exp;
        public string Nonce => nonce;
        public string Hd => hd;
    }
}
