/*
 * Formats decode times and time offsets as text for the message classes' ToString output.
 */
namespace FT8Countries
{
	class Formatter
	{
		public static string formatDeltaTime(double deltaTime)
		{
			return $"{deltaTime,4:F1}";
		}
		
		/// <summary>
		/// For example, 3723004 ms gives 01:02:03.004.
		/// </summary>
		public static string formatTime (int msec)
		{
			int n = msec;
			int h = msec / (3600 * 1000);
			n -= 3600 * 1000 * h;
			int m = n / (60 * 1000);
			n -= 60 * 1000 * m;
			int s = n / 1000;
			n -= 1000 * s;
			
			return string.Format ("{0:D2}:{1:D2}:{2:D2}.{3:D3}", h, m, s, n);
		}
	}
}
