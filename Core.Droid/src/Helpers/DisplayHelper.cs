/*
 * Stores the display density once Initialize runs and uses it to convert dp to pixels; until then
 * Density stays 1.
 */
using Android.Content.Res;

namespace Core.Droid.Helpers
{
	public static class DisplayHelper
	{
		static Resources res;
		public static void Initialize(Resources resources)
		{
			res = resources;
			Density = res.DisplayMetrics.Density;
		}

		public static int ConvertToPixels(int dpValue)
		{
            // Densities below 1 return the dp value unchanged; 10 dp at density 2.625 becomes
            // Round(26.25) = 26.
            if(DisplayHelper.Density >= 1)
                return (int)System.Math.Round((dpValue * DisplayHelper.Density));
            return dpValue;
		}

		public static float Density { get; private set; } = 1f;
	}
}
