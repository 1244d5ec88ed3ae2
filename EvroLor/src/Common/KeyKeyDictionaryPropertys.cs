/*
 * Three members, Key1Key2, Key2Key1 and Value, numbered 0 to 2.
 */
namespace Evrolor.Common
{
	public enum KeyKeyDictionaryPropertys
	{
		Key1Key2,
		Key2Key1,
		Value
	}
}
