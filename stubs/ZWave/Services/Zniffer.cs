// Stand-in for the maker's Z-Wave library: the filters of a radio sniffer and the frames it collects.
using System;
using System.Collections.Generic;
using Utils;

namespace ZWave.ZnifferApplication
{
    public class FilterPayloadObject
    {
        public List<ByteIndex[]> Indexes { get; set; }
        public byte? CipherExtensionType { get; set; }
        public bool? CipherExtensionEncrypted { get; set; }
    }

    /// <summary>
    /// Which frames a watch looks for: source, destination, hops, repeaters, home id, payload, frame type.
    /// </summary>
    public class FilterObject
    {
        public ushort[] FilterSource { get; set; }
        public ushort[] FilterDestination { get; set; }
        public byte[] FilterSourceHop { get; set; }
        public byte[] FilterDestinationHop { get; set; }
        public List<ByteIndex[]> FilterRepeaters { get; set; }
        public List<ByteIndex[]> FilterHomeId { get; set; }
        public bool? FilterIsLow { get; set; }
        public FilterPayloadObject FilterPayload { get; set; }
        public byte[] FilterData { get; set; }
        public int ExpectedFramesCount { get; set; }
        public bool IsDisplaySource { get; set; }
        public bool IsDisplayDestination { get; set; }
        public bool IsDisplaySourceHop { get; set; }
        public bool IsDisplayDestinationHop { get; set; }
        public bool IsDisplayRepeaters { get; set; }
        public bool IsDisplayHomeId { get; set; }
        public bool IsDisplayIsLow { get; set; }
        public bool IsDisplayPayload { get; set; }
    }

    public class SecurityManager
    {
    }

    /// <summary>
    /// A frame the sniffer caught.
    /// </summary>
    public class DataItem
    {
        public DateTime CreatedAt { get; set; }
        public byte Source { get; set; }
        public byte Destination { get; set; }
        public byte[] Payload { get; set; }
    }

    public class ZnifferDataItem
    {
        public byte Source { get; }
        public byte Destination { get; }
        public byte[] Payload { get; }

        public ZnifferDataItem(DataItem item, SecurityManager securityManager)
        {
            Source = item.Source;
            Destination = item.Destination;
            Payload = item.Payload;
        }
    }
}

namespace ZWave.ZnifferApplication.Operations
{
    public class CollectDataResult : ActionResult
    {
        public int MaxCapacity { get; }
        public List<DataItem> DataItems { get; set; } = new List<DataItem>();
        public long ElapsedMs { get; set; }

        public CollectDataResult(int maxCapacity)
        {
            MaxCapacity = maxCapacity;
        }

        /// <summary>
        /// The frames caught so far; the list starts empty again.
        /// </summary>
        public List<DataItem> ReturnAndReset()
        {
            lock (this)
            {
                List<DataItem> items = DataItems;
                DataItems = new List<DataItem>();
                return items;
            }
        }
    }

    public class ExpectDataResult : CollectDataResult
    {
        public ExpectDataResult(int maxCapacity)
            : base(maxCapacity)
        {
        }
    }
}
