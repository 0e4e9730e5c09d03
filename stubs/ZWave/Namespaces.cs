// Stand-in for the maker's Z-Wave library: namespaces that the command-class handlers import (a namespace of a library needs a type).
namespace ZWave.BasicApplication { internal static class NamespaceHolder { } }
namespace ZWave.Layers.Remote { internal static class NamespaceHolder { } }
namespace ZWave.Xml.Application { internal static class NamespaceHolder { } }
