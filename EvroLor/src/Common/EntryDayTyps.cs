/*
 * Three entry spans: whole Day, Morning or Afternoon, with Day as the zero value.
 */
namespace Evrolor.Common
{
	public enum EntryDayTyps
	{
		Day,
		Morning,
		Afternoon
	}
}
