// Stand-in for Prime31's JSON string extensions (listFromJson, dictionaryFromJson): the parsing is handed to
// Newtonsoft.Json. Objects decode to dictionaries and arrays to JsonArray, each giving its JSON back from
// ToString, as Prime31's do; numbers decode to long or double; text that is not JSON of the asked kind gives null.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Prime31
{
	public static class MiniJsonExtensions
	{
		public static List<object> listFromJson(this string json)
		{
			return Decode(json) as List<object>;
		}

		public static Dictionary<string, object> dictionaryFromJson(this string json)
		{
			return Decode(json) as Dictionary<string, object>;
		}

		static object Decode(string json)
		{
			try
			{
				using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
					return Plain(JToken.ReadFrom(reader));
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object Plain(JToken token)
		{
			if (token.Type == JTokenType.Object)
			{
				JsonObject obj = new JsonObject();
				foreach (JProperty p in ((JObject)token).Properties())
					obj[p.Name] = Plain(p.Value);
				return obj;
			}
			if (token.Type == JTokenType.Array)
			{
				JsonArray array = new JsonArray();
				foreach (JToken item in (JArray)token)
					array.Add(Plain(item));
				return array;
			}
			return ((JValue)token).Value;
		}

		// A decoded JSON object whose ToString gives its JSON back.
		class JsonObject : Dictionary<string, object>
		{
			public override string ToString()
			{
				return JsonConvert.SerializeObject(this);
			}
		}
	}
}
