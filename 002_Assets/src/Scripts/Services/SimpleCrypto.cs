/*
 * Obscures a string with a position-based character shift and then encodes it as Base64 over
 * UTF-8. Decrypt undoes both steps in reverse order.
 */
using System;
using System.Text;

namespace Assets.Scripts.Services
{
	public static class SimpleCrypto
	{
		public static string Encrypt(string data)
		{
			data = ApplyCaeser(data, (c, i) => (char)(c + i), true);

			return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
		}

		public static string Decrypt(string s)
		{
			string data = Encoding.UTF8.GetString (Convert.FromBase64String(s));
			data = ApplyCaeser (data, (c, i) => (char)(c - i));

			return data;
		}

		private static string ApplyCaeser(string data, Func<char, int, char> method, bool encrypt = false)
		{
			var sb = new StringBuilder();
			// The first character is kept; middle characters shift by p, and the last shifts by
			// the first character. Encrypt sets p to last + first, which is the encrypted last
			// character that Decrypt reads back. Example "p=5": p = 53 + 112 = 165, so '=' (61)
			// becomes 226. An empty input throws here.
			char p = encrypt ? method(data[data.Length - 1], data[0]) : data[data.Length - 1];

			sb.Append (data[0]);

			for (var i = 1; i < data.Length - 1; i++)
			{
				sb.Append (method (data[i], p));
			}

			sb.Append (method (data [data.Length - 1], data [0]));
			return sb.ToString ();
		}
	}
}
