/*
 * Stores one account: its email, display name, both tokens and an expiration time, all set once
 * through the constructor. The fields are public and marked SerializeField, so serializers and
 * other code can read and write them directly as well as through the getters.
 */
using System;
using UnityEngine;

namespace Solutions.GooglePhotosAPI.Model {
    [Serializable]
    public class Account {
        [SerializeField] public string _email;
        [SerializeField] public string _name;
        [SerializeField] public string _accessToken;
        [SerializeField] public string _refreshToken;
        /// <summary>
        /// Stored exactly as passed in, with no conversion or range check.
        /// </summary>
        [SerializeField] public int _expirationTime;

        /// <summary>
        /// Copies each argument into its field without checks, so a null string stays null.
        /// </summary>
        public Account(string email, string name, string accessToken, string refreshToken, int expirationTime) {
            _email = email;
            _name = name;
            _accessToken = accessToken;
            _refreshToken = refreshToken;
            _expirationTime = expirationTime;
        }

        public string GetEmail() {
            return this._email;
        }

        public string GetName() {
            return _name;
        }

        public string GetAccessToken() {
            return this._accessToken;
        }

        public string GetRefreshToken() {
            return _refreshToken;
        }

        public int GetExpirationTime() {
            return _expirationTime;
        }

        private void SetEmail(string email) {
            this._email = email;
        }


        private void SetAccessToken(string accessToken) {
            this._accessToken = accessToken;
        }
    }
}
