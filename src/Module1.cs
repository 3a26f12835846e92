/*
 * Produces a string by XOR-ing every character of the input with an integer key, and gives a
 * result only to callers from this same assembly.
 */
using System.Text;
using System.Reflection;

#pragma warning disable 1591 

internal static class Module1
{
	public static string SERT(this string s, int k0)
	{
		// Calls from any other assembly skip the loop and get null.
		if (Assembly.GetExecutingAssembly().FullName != Assembly.GetCallingAssembly().FullName)
		{
			return null;
		}
		StringBuilder stringBuilder = new StringBuilder();
		foreach (char c in s)
		{
			// The cast to char keeps only the low 16 bits of k0, and XOR-ing with the same
			// key again restores the input.
			stringBuilder.Append((char)(c ^ k0));
		}
		return stringBuilder.ToString();
	}
}
