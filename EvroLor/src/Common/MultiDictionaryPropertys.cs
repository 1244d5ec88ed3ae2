/*
 * Three members, Key, Value1 and Value2, numbered 0 to 2 by default.
 */
namespace Evrolor.Common
{
	public enum MultiDictionaryPropertys
	{
		Key,
		Value1,
		Value2
	}
}
