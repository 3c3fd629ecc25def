// Stands in for the UnityEditor namespace: the game only names it in a using, so it holds nothing the game uses.
namespace UnityEditor {
	// a namespace with no type is not in the assembly, so this one keeps it there
	internal static class EditorNamespace {}
}
