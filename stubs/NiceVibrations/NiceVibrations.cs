// Replacement for MoreMountains.NiceVibrations: the game only names the namespace, so it holds nothing.
namespace MoreMountains.NiceVibrations
{
	internal static class NamespaceHolder { }
}
