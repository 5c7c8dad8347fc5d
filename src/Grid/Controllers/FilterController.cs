using UnityEngine;
using Grid.Controllers.Android;
using Grid.Controllers.Desktop;

namespace Grid.Controllers
{
	public abstract class FilterController
	{
		private static FilterController _instance;

		public abstract void SetFilterInMedia (string fileId, int filterId);

		public abstract int GetFilterIdIn (string fileId);

		protected FilterController () { }

		public static FilterController GetInstance ()
		{
			if (_instance == null) {
				// The Android implementation on Android, the desktop one elsewhere; later calls
				// return this same instance.
				_instance = Application.platform == RuntimePlatform.Android ? (FilterController) new AndroidFilterController () : new DesktopFilterController ();
			}
			return _instance;
		}
	}
}
