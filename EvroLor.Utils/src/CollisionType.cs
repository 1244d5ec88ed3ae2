/*
 * Holds three string constants for collision levels; being const, they are compiled into the code
 * that uses them.
 */
namespace EvroLor.Utils
{
    public class CollisionType
    {
        public const string COLOFF    = "OFF";
        public const string WARNING   = "WARNING";
        public const string CRITICAL  = "CRITICAL";
    }
}
