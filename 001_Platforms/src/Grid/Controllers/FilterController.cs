using UnityEngine;
using Grid.Controllers.Android;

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
				// Always the Android implementation on every platform; later calls return this
				// same instance.
				_instance = new AndroidFilterController ();
			}
			return _instance;
		}
	}
}
