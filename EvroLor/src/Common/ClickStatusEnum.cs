/*
 * Four click states; Null is an ordinary member with value 3, not a null reference.
 */
namespace EvroLor.Common
{
	public enum ClickStatusEnum
	{
		KlickNode,
		UeberKlickNode,	
		UnterKlickNode,
		Null
	}
}
