// Stand-in for Prime31's JsonArray: a decoded JSON array (a List<object>) whose ToString gives its JSON back.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Prime31
{
	public class JsonArray : List<object>
	{
		public override string ToString()
		{
			return JsonConvert.SerializeObject(this);
		}
	}
}
