/*
 * Sort keys, explicitly numbered from FirstName 0 to Position 3.
 */
namespace EvroLor.Utils
{
    public enum MitarbeiterSortEnum
    {
        FirstName = 0,
        SurName = 1,
        PersonalNumber = 2,
        Position = 3,
    }
}
