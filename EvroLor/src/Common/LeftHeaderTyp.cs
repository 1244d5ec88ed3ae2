/*
 * Explicit values 1 to 3, so default(LeftHeaderTyp), which is 0, matches no member.
 */
namespace Evrolor.Common
{
	public enum LeftHeaderTyp
	{
		ABTEILUNG=1,
		MITARBEITER=2,
		DATELIST=3
	}
}
