// Stand-in for the program's hidden-string store, which these sources do not hold. It decodes
// nothing and returns string.Empty for every id, the one placeholder that all callers run with.
namespace OskKeyboard
{
    internal static class LogResolver
    {
        internal static class ObjectLookup
        {
            internal static string Lin9sIMYni(int id)
            {
                return string.Empty;
            }
        }
    }
}
