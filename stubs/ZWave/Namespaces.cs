// Stand-in for the maker's Z-Wave library: namespaces that the command-class handlers import (a namespace of a library needs a type).
namespace ZWave.Layers.Remote { internal static class NamespaceHolder { } }
