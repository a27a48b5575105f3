// Stand-in for SharpMap: a small working replacement written from this program's calls.
// The program imports this namespace but uses none of its types; this placeholder makes it exist.
namespace SharpMap.Rendering.Symbolizer
{
    internal static class NamespacePlaceholder
    {
    }
}
