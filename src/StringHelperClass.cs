using System.Text;

namespace FT8Countries
{
	/// <summary>
	/// Turns the bytes of a message string into text; WSJT-X sends its strings in UTF-8.
	/// </summary>
	static class StringHelperClass
	{
		internal static string NewString (byte[] bytes, int index, int count)
		{
			return Encoding.UTF8.GetString (bytes, index, count);
		}
	}
}
