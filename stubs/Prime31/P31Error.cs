// Stand-in for the Prime31 plugins' error object (Prime31.P31Error).
using System.Text.Json;

namespace Prime31
{
	public class P31Error
	{
		public string message;
		public string domain;
		public int code;

		/// <summary>
		/// Reads a JSON error object ({"message", "domain", "code"}); any other text is taken as the message.
		/// </summary>
		public static P31Error errorFromJson(string json)
		{
			var error = new P31Error { message = json };
			try
			{
				using (var doc = JsonDocument.Parse(json))
				{
					JsonElement value;
					if (doc.RootElement.ValueKind != JsonValueKind.Object) return error;
					if (doc.RootElement.TryGetProperty("message", out value)) error.message = value.ToString();
					if (doc.RootElement.TryGetProperty("domain", out value)) error.domain = value.ToString();
					if (doc.RootElement.TryGetProperty("code", out value) && value.ValueKind == JsonValueKind.Number) error.code = value.GetInt32();
				}
			}
			catch (JsonException)
			{
			}
			catch (System.ArgumentNullException)
			{
			}
			return error;
		}

		public override string ToString()
		{
			return "{message=" + message + ", domain=" + domain + ", code=" + code + "}";
		}
	}
}
