// SimpleJSON stand-in: three scripts import the namespace and use nothing from it, so it only
// makes the namespace exist.
namespace SimpleJSON
{
    internal static class JSONNamespace { }
}
