// Stand-in for the maker's Z-Wave library: a namespace the back end imports (a namespace of a library needs a type).
namespace ZWave.Layers.World { internal static class NamespaceHolder { } }
