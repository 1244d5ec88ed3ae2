/*
 * Message contexts; Unbekannt is 0 and so is the default value.
 */
namespace EvroLor.Utils
{
    public enum MessageContext
    {
        Unbekannt,
        SkillWarnung
    }
}
