// Stand-in for the Unity engine: namespaces that src only imports (UnityEngine.Rendering, UnityEngine.Serialization).
namespace UnityEngine.Rendering { internal static class Placeholder { } }
namespace UnityEngine.Serialization { internal static class Placeholder { } }
