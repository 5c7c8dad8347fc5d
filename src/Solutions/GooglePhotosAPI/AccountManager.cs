using System;
using System.Collections;
using System.Collections.Generic;
using Solutions.GooglePhotosAPI.Model;
using UnityEngine;

namespace Solutions.GooglePhotosAPI {
    /// <summary>
    /// The signed-in accounts, kept in PlayerPrefs as Accounts JSON so they survive restarts. The
    /// account the cloud tab opens is PlayerPrefs "LastGoogleCloudAccount".
    /// </summary>
    public static class AccountManager {
        private const string AccountsKey = "GooglePhotosAccounts";
        private const string LastAccountKey = "LastGoogleCloudAccount";

        private static Action<Account> _newAccountAdded;
        private static Account _pendingAccount;

        /// <summary>
        /// Called once a sign-in has stored its account. An account added while nobody listened is
        /// handed to the next listener on the following frame.
        /// </summary>
        public static Action<Account> NewAccountAdded {
            get { return _newAccountAdded; }
            set {
                _newAccountAdded = value;
                if (value != null && _pendingAccount != null) {
                    GooglePhotosRunner.Instance.StartCoroutine(DeliverPending());
                }
            }
        }

        /// <summary>Every stored account (empty when none).</summary>
        public static List<Account> GetAll() {
            return Load();
        }

        /// <summary>The stored account with this email, or null.</summary>
        public static Account GetByEmail(string email) {
            return Load().Find(a => a._email == email);
        }

        /// <summary>
        /// Forgets the account and its cached lists; when it was the last used one, the next
        /// remaining account takes its place. Returns how many accounts are left.
        /// </summary>
        public static int Remove(string email) {
            var accounts = Load();
            accounts.RemoveAll(a => a._email == email);
            Store(accounts);
            CacheDatabase.Remove("GooglePhotos", email);

            if (PlayerPrefs.GetString(LastAccountKey, string.Empty) == email) {
                if (accounts.Count > 0) PlayerPrefs.SetString(LastAccountKey, accounts[0]._email);
                else PlayerPrefs.DeleteKey(LastAccountKey);
                PlayerPrefs.Save();
            }
            GooglePhotos.ForgetAccount(email);
            return accounts.Count;
        }

        /// <summary>Stores a new or updated account (matched by email).</summary>
        internal static void Save(Account account) {
            var accounts = Load();
            int index = accounts.FindIndex(a => a._email == account._email);
            if (index >= 0) accounts[index] = account;
            else accounts.Add(account);
            Store(accounts);
        }

        /// <summary>A finished sign-in: store, make it the current account, tell the listener.</summary>
        internal static void Added(Account account) {
            Save(account);
            PlayerPrefs.SetString(LastAccountKey, account._email);
            PlayerPrefs.Save();
            GooglePhotos.SetCredentials(account);
            if (_newAccountAdded != null) {
                _newAccountAdded(account);
            } else {
                _pendingAccount = account;
            }
        }

        private static IEnumerator DeliverPending() {
            yield return null;
            var account = _pendingAccount;
            _pendingAccount = null;
            if (account != null && _newAccountAdded != null) _newAccountAdded(account);
        }

        private static List<Account> Load() {
            var json = PlayerPrefs.GetString(AccountsKey, string.Empty);
            if (string.IsNullOrEmpty(json)) return new List<Account>();
            var accounts = JsonUtility.FromJson<Accounts>(json);
            var list = accounts != null ? accounts.AccountList : null;
            return list != null ? list.FindAll(a => a != null && !string.IsNullOrEmpty(a._email)) : new List<Account>();
        }

        private static void Store(List<Account> list) {
            var accounts = new Accounts();
            accounts.SetAccountList(list);
            PlayerPrefs.SetString(AccountsKey, JsonUtility.ToJson(accounts));
            PlayerPrefs.Save();
        }
    }
}
