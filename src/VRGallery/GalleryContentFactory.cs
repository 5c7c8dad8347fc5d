/*
 * Turns a Java-side content object into the matching C# model. CreateContent reads the object's
 * "getClassz" string and maps it to a number through a table. A switch on that number then calls
 * the chosen model's constructor with the same Java object. Several tags rename or share a model:
 * "CloudFile" gives a plain File, "ImageFilter" gives MediaFilter, "Surround" gives SurroundImage,
 * "Panorama" gives PanoramaImage, "BackContent" gives Back and "ScrollAreaInfo" gives ScrollInfo.
 */
using System;
using System.Collections.Generic;
using Models.Content.File.TexturedFile.Media.Image;
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace VRGallery {
    public class GalleryContentFactory {
        /// <summary>
        /// Tag-to-case table, built on the first call that sees a non-null tag and reused by every
        /// later call.
        /// </summary>
        private static Dictionary<string, int> mapping;

        /// <summary>
        /// Returns a new model wrapping javaObject, or throws if the tag is null or missing from
        /// the table; for example, "Video" maps to 10 and yields a Video.
        /// </summary>
        public static Content CreateContent(AndroidJavaObject javaObject) {
            string classz = javaObject.Call<string>("getClassz");

            if(classz != null) {
                // The table is built once, so later calls skip this block.
                if (mapping == null) {
                    mapping = new Dictionary<string, int> {
                        {"Content", 0},
                        {"Empty", 1},
                        {"External", 2},
                        {"File", 3},
                        {"ImageFilter", 4},
                        {"Folder", 5},
                        {"Image", 6},
                        {"MediaFile", 7},
                        {"OtgFile", 8},
                        {"Story", 9},
                        {"Video", 10},
                        {"CloudFile", 11},
                        {"ClusterInfo", 12},
                        {"LangSubtitle", 13},
                        {"TexturedFile", 14},
                        {"SubCategory", 15},
                        {"Subtitle", 16},
                        {"Gif", 17},
                        {"Surround", 18},
                        {"Panorama", 19},
                        {"BackContent", 20},
                        {"Server", 21},
                        {"ScrollAreaInfo", 22},
                    };
                }

                // Every table number from 0 to 22 has a case below, so any known tag returns here
                // and only a null or unknown tag reaches the throw.
                if(mapping.TryGetValue(classz, out int value))
                    switch (value) {
                        case 0: return new Content(javaObject);
                        case 1: return new Empty(javaObject);
                        case 2: return new External(javaObject);
                        case 3: return new Solutions.ContentManaging.Models.File(javaObject);
                        case 4: return new MediaFilter(javaObject);
                        case 5: return new Folder(javaObject);
                        // Fully qualified so that it names the Image class in the imported Models
                        // namespace.
                        case 6: return new Models.Content.File.TexturedFile.Media.Image.Image(javaObject);
                        case 7: return new Media(javaObject);
                        case 8: return new OtgFile(javaObject);
                        case 9: return new Story(javaObject);
                        case 10: return new Video(javaObject);
                        // The "CloudFile" tag gets the same plain File model as the "File" tag.
                        case 11: return new Solutions.ContentManaging.Models.File(javaObject);
                        case 12: return new ClusterInfo(javaObject);
                        case 13: return new LangSubtitle(javaObject);
                        case 14: return new TexturedFile(javaObject);
                        case 15: return new SubCategory(javaObject);
                        case 16: return new Subtitle(javaObject);
                        case 17: return new Gif(javaObject);
                        case 18: return new SurroundImage(javaObject);
                        case 19: return new PanoramaImage(javaObject);
                        case 20: return new Back(javaObject);
                        case 21: return new Server(javaObject);
                        case 22: return new ScrollInfo(javaObject);
                    }
            }

            // Reached for a null tag or one absent from the table; the lookup is case-sensitive
            // because the dictionary uses the default string comparer.
            throw new Exception("Class not recognized!");
        }
    }
}
