/*
 * Joins a string array into one '<'-separated string and splits such a string back into its parts;
 * every cloud save block uses this text format.
 */
using UnityEngine;

public class CloudLevelsParser
{
	public CloudLevelsParser()
	{

	}

	static private char delimiter = '<';

	static public string Assemble(string[] data)
	{
		string res = string.Empty;

		int i;
		for(i=0; i<data.Length-1; i++)
		{
			res += data[i];
			res += delimiter;
		}

		// The last item is added with no trailing delimiter, so n items give n-1 separators, e.g.
		// {"1","2","0"} becomes "1<2<0".
		res += data[i];

		return res;
	}

	static public string[] Disassemble(string data)
	{
		return data.Split(delimiter);
	}
}
