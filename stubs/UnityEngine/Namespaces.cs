// Stand-in for the namespaces UnityEngine.SceneManagement and UnityEngine.Rendering, which the game imports but does not use.
namespace UnityEngine.SceneManagement
{
	internal static class NamespaceAnchor { }
}

namespace UnityEngine.Rendering
{
	internal static class NamespaceAnchor { }
}
