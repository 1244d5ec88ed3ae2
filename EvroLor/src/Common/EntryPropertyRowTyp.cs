/*
 * Distinguishes heading rows from property rows; HeadingRow has value 0.
 */
namespace Evrolor.Common
{
	public enum EntryPropertyRowTyp
	{
		HeadingRow,
		PropertyRow
	}
}
