/*
 * File subtype for the "Server" tag that adds no members.
 */
using UnityEngine;

namespace VRGallery {
    public class Server : Solutions.ContentManaging.Models.File {
        public Server() {}
        public Server(AndroidJavaObject ajo) : base(ajo) {}
    }
}
