/*
 * Declares a one-method contract that looks up a string by its string key.
 */
namespace Evrolor.Zeiterfassung.Data.Interfaces
{
    public interface IResourceGetter
    {
        string Get(string key);
    }
}
