/*
 * Wraps a DeviceHost and builds up to two application clients for it: a source client from the
 * host's SName and a program client from its PName. Each client talks over TCP port 4901 when its
 * name parses as an IP address, and over a 115200-baud serial port otherwise. The read-only
 * helpers report which names are set, choose a version string, and decide long range from the
 * Frequency text. ToString flattens host names, library, frequency, dev kit and client type names
 * into one line.
 */
using System.Linq;
using System.Net;
using Zats.Services.Configuration;
using ZWave;
using ZWave.BasicApplication.Devices;
using ZWave.Enums;
using ZWave.Layers;
using ZWave.Layers.Application;

namespace Zats.Services
{
    public class DeviceHostClient
    {
        /// <summary>
        /// WSTK device nick name.
        /// </summary>
        public string WstkNickname { get; set; }

        public string BackupSNameTemp { get; set; }

        public int DeviceNumber { get; set; }
        public DeviceHost Host { get; set; }

        public IApplicationClient SClient { get; set; }

        public IApplicationClient PClient { get; set; }

        public IApplicationClient ZClient { get; set; }

        public DevKits DevKit { get; set; }

        public ConfigurationItem ConfigurationItem { get; set; }

        /// <summary>
        /// With a null sourceAppLayer no client is created at all; the program client uses
        /// programAppLayer when it is given and otherwise falls back to sourceAppLayer.
        /// </summary>
        public DeviceHostClient(DeviceHost deviceHost, IApplicationLayer sourceAppLayer, IApplicationLayer programAppLayer = null)
        {
            this.Host = deviceHost;

            if (sourceAppLayer != null)
            {
                if (!string.IsNullOrEmpty(this.Host.SName))
                {
                    IPAddress outAddress;
                    if (IPAddress.TryParse(this.Host.SName, out outAddress))
                    {
                        // Host.SType is changed only here, on the TCP source path; the serial
                        // source path and both program paths leave it as it was.
                        this.Host.SType = InterfaceTypes.TCP;
                        this.SClient = sourceAppLayer.CreateClient();
                        this.SClient.DataSource = new SocketDataSource(Host.SName, 4901);
                    }
                    else
                    {
                        this.SClient = sourceAppLayer.CreateClient();
                        // The serial source client gets Host.SArgs, while the serial program
                        // client below is given null in that place.
                        this.SClient.DataSource = new SerialPortDataSource(Host.SName, BaudRates._115200, this.Host.Alias, this.Host.SArgs);
                    }
                }

                if (!string.IsNullOrEmpty(this.Host.PName))
                {
                    IPAddress outAddress;
                    if (IPAddress.TryParse(this.Host.PName, out outAddress))
                    {
                        this.PClient = (programAppLayer ?? sourceAppLayer).CreateClient();
                        this.PClient.DataSource = new SocketDataSource(Host.PName, 4901);
                    }
                    else
                    {
                        this.PClient = (programAppLayer ?? sourceAppLayer).CreateClient();
                        this.PClient.DataSource = new SerialPortDataSource(Host.PName, BaudRates._115200, this.Host.Alias, null);
                    }
                }
            }
        }

        /// <summary>
        /// A client that was not created adds an empty type name, so a host with only SName ends
        /// with "-p" followed by nothing.
        /// </summary>
        public override string ToString()
        {
            return string.Format(@"s{0}-p{1}-j{2}-a{3} {4} {5} {6} s{7}-p{8}", this.Host.SName, this.Host.PName, this.Host.JName, this.Host.Alias, this.Library, this.Frequency, this.DevKit.ToString(), (this.SClient != null) ? this.SClient.GetType().Name : string.Empty, (this.PClient != null) ? this.PClient.GetType().Name : string.Empty);
        }

        public bool HasPName
        {
            get { return !string.IsNullOrEmpty(this.Host.PName); }
        }

        public bool HasJName
        {
            get { return !string.IsNullOrEmpty(this.Host.JName); }
        }

        public bool HasSName
        {
            get { return !string.IsNullOrEmpty(this.Host.SName); }
        }

        public string Version
        {
            get
            {
                // The program client wins only when it is a Device whose Library is not None;
                // otherwise the source client's version is used if it is a Device, else an empty
                // string.
                if (this.PClient is Device && (this.PClient as Device).Library != Libraries.None)
                {
                    return (this.PClient as Device).Version;
                }

                if (this.SClient is Device)
                {
                    return (this.SClient as Device).Version;
                }

                return string.Empty;
            }
        }

        public string Frequency { get; set; }

        public Libraries Library { get; set; }

        public string FileName { get; internal set; }

        /// <summary>
        /// Exact, case-sensitive match: "US_LR_BACKUP" gives true, "us_lr" gives false, and a null
        /// Frequency gives false without a lookup.
        /// </summary>
        public bool IsLongRange
        {
            get
            {
                if (this.Frequency != null)
                {
                    string[] frequencies = new string[]
                    {
                        "US_LR",
                        RfRegions.US_LR.ToString(),
                        RfRegions.US_LR_BACKUP.ToString(),
                        RfRegions.US_LR_END_DEVICE.ToString()
                    };

                    return frequencies.Contains(this.Frequency);
                }

                return false;
            }
        }
    }
}
