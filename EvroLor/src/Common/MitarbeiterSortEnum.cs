/*
 * Four sort keys, from FirstName (value 0) to Position (value 3).
 */
namespace Evrolor.Common
{
	public enum MitarbeiterSortEnum
	{
		FirstName,
		SurName,
        PersonalNumber,
		Position
	}
}
