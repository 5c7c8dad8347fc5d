/*
 * After base Init, pushes the saved sort field and order to the Java object, using 2 and 1 when
 * nothing has been stored.
 */
using UnityEngine;

namespace Platforms.Android.Providers
{
    public abstract class AndroidSortableProvider : AndroidBaseProvider
    {
        public override void Init()
        {
            base.Init();

            JavaObject.Call("setSortOptions", PlayerPrefs.GetInt("SortByKey", 2),
                PlayerPrefs.GetInt("OrderKey", 1));
        }
    }
}
