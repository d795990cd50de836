// Not a product's class: the writing of a JSON string that two stand-ins in this assembly share,
// Thrift's JSON protocol (TJSONProtocol) and the Facebook SDK's MiniJSON (Facebook/Json.cs).
using System.Globalization;
using System.Text;

namespace Thrift.Protocol
{
	internal static class JsonString
	{
		/// <summary>Appends s in quotes, with ", \ and the control characters escaped.</summary>
		internal static void Append(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\b': sb.Append("\\b"); break;
				case '\f': sb.Append("\\f"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < 0x20)
					{
						sb.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					}
					else
					{
						sb.Append(c);
					}
					break;
				}
			}
			sb.Append('"');
		}
	}
}
