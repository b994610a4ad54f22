// Stand-in for the DevToDev SDK's custom event parameters (DevToDevCustomEventParams): holds the pairs put in.
using System.Collections.Generic;
using System.Linq;

public class DevToDevCustomEventParams
{
	readonly Dictionary<string, string> values = new Dictionary<string, string>();

	public void Put(string key, string value)
	{
		values[key] = value;
	}

	internal string Describe()
	{
		return string.Join(", ", values.Select(p => p.Key + "=" + p.Value).ToArray());
	}
}
