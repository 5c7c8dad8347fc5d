/*
 * Wraps a list of Account objects in a serializable class, because Unity's serializer does not
 * store a bare list at the top level. Both setters replace the list reference without copying it.
 */
using System.Collections.Generic;
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace Solutions.GooglePhotosAPI.Model {
    [System.Serializable]
    public class Accounts {
        [SerializeField] private List<Account> _accounts;

        public List<Account> AccountList {
            get { return _accounts; }
            set { _accounts = value; }
        }


        public void SetAccountList(List<Account> accounts) {
            this._accounts = accounts;
        }
    }
}
