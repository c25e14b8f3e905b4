// Replacement for SimpleJSON: the game only names the namespace, so it holds nothing.
namespace SimpleJSON
{
	internal static class NamespaceHolder { }
}
