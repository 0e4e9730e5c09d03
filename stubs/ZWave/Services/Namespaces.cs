// Stand-in for the maker's Z-Wave library: namespaces the services import without using a type of them, and hex text conversions.
namespace ZWave.BasicApplication.Misc { internal static class NamespaceHolder { } }
namespace ZWave.BasicApplication.Tasks { internal static class NamespaceHolder { } }
namespace ZWave.Channel { internal static class NamespaceHolder { } }
namespace ZWave.Channels.Zniffer.Enums { internal static class NamespaceHolder { } }
namespace ZWave.CommandInterface { internal static class NamespaceHolder { } }
namespace ZWave.Commands.Zwavelr.Internal { internal static class NamespaceHolder { } }
namespace ZWave.Configuration { internal static class NamespaceHolder { } }
namespace ZWave.Layers.Protocol { internal static class NamespaceHolder { } }
namespace ZWave.Layers.Session { internal static class NamespaceHolder { } }
namespace ZWave.Net { internal static class NamespaceHolder { } }
namespace ZWave.Node { internal static class NamespaceHolder { } }
namespace ZWave.Parameters { internal static class NamespaceHolder { } }
namespace ZWave.Security.Exceptions { internal static class NamespaceHolder { } }
namespace ZWave.Security.Layers.Session { internal static class NamespaceHolder { } }
namespace ZWave.Serial { internal static class NamespaceHolder { } }
namespace ZWave.Truck { internal static class NamespaceHolder { } }
namespace ZWave.UicApplication.NetCore.Tests { internal static class NamespaceHolder { } }
namespace ZWave.Xml.Application.Logging { internal static class NamespaceHolder { } }
namespace ZWave.Xml.ApplicationViewModel { internal static class NamespaceHolder { } }
namespace ZWave.ZipApplication.Sockets { internal static class NamespaceHolder { } }
namespace ZWaveBasicApplication.ZWCommandClasses { internal static class NamespaceHolder { } }
namespace ZWaveXml { internal static class NamespaceHolder { } }
namespace Utils._Xml { internal static class NamespaceHolder { } }
namespace Utils.Timings { internal static class NamespaceHolder { } }

namespace ZWave.Utils
{
    using System;
    using System.Linq;

    public static class ConvertExtensions
    {
        /// <summary>
        /// The bytes of a hex text ("CAFE" gives { 0xCA, 0xFE }).
        /// </summary>
        public static byte[] ToByteArray(this string hex)
        {
            return global::Utils.Tools.GetBytes(hex);
        }

        /// <summary>
        /// The bytes as a big-endian number ({ 0x00, 0x02 } gives 2).
        /// </summary>
        public static int ToNumber(this byte[] data)
        {
            return global::Utils.Tools.GetInt32(data);
        }
    }
}
