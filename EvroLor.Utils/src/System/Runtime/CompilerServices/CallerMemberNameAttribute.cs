/*
 * Internal, empty definition of the caller-member-name attribute inside the framework's namespace.
 */
namespace System.Runtime.CompilerServices
{
    internal sealed class CallerMemberNameAttribute : Attribute
    {
        public CallerMemberNameAttribute()
        {
        }
    }
}
