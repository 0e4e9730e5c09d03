/*
 * Turns a Zniffer CollectDataResult into a list of ZnifferDataItem frames, each built with the
 * given SecurityManager, plus the elapsed time and the span between the first and last captured
 * item. ExpectData and CollectData build the same data. Only CollectData adds FilterFrames, which
 * picks frames by source, destination and command byte.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Timers;
using Newtonsoft.Json;
using ZWave;
using ZWave.CommandClasses;
using ZWave.Configuration;
using ZWave.Layers;
using ZWave.Layers.Application;
using ZWave.Layers.Protocol;
using ZWave.Layers.Session;
using ZWave.Layers.Transport;
using ZWave.Utils;
using ZWave.Xml.Application;
using ZWave.Xml.Application.Logging;
using ZWave.ZnifferApplication;
using ZWave.ZnifferApplication.Operations;

namespace Zats.Services
{
    public class ZnifferResult
    {
        public class ExpectData : _ActionResult
        {
            public ExpectData(CollectDataResult value, SecurityManager securityManager) :
                base(value)
            {
                ElapsedMs = value.ElapsedMs;

                Frames = new List<ZnifferDataItem>();

                // With no items, Frames is left empty rather than null and FramesDelta stays 0.
                if (value.DataItems != null && value.DataItems.Count > 0)
                {
                    // The span runs from the first item to the last in list order and is truncated
                    // to whole milliseconds: items at 0 s and 1.2505 s give 1250.
                    FramesDelta = (int)(value.DataItems[value.DataItems.Count - 1].CreatedAt - value.DataItems[0].CreatedAt).TotalMilliseconds;
                    for (int i = 0; i < value.DataItems.Count; i++)
                    {
                        Frames.Add(new ZnifferDataItem(value.DataItems[i], securityManager));
                    }
                }
            }

            public List<ZnifferDataItem> Frames { get; private set; }
            public int FramesDelta { get; private set; }
        };

        public class CollectData : _ActionResult
        {
            public CollectData(CollectDataResult value, SecurityManager securityManager) :
                base(value)
            {
                ElapsedMs = value.ElapsedMs;

                Frames = new List<ZnifferDataItem>();

                if (value.DataItems != null && value.DataItems.Count > 0)
                {
                    // A single item is both first and last, so it gives a span of 0.
                    FramesDelta = (int)(value.DataItems[value.DataItems.Count - 1].CreatedAt - value.DataItems[0].CreatedAt).TotalMilliseconds;
                    for (int i = 0; i < value.DataItems.Count; i++)
                    {
                        Frames.Add(new ZnifferDataItem(value.DataItems[i], securityManager));
                    }
                }
            }
            public List<ZnifferDataItem> Frames { get; private set; }
            public int FramesDelta { get; private set; }

            //Return if frame find
            public IEnumerable<ZnifferDataItem> FilterFrames(byte srcNodeId, byte destNodeId, byte cmdId)
            {
                // The result is a deferred Where query, so the matching runs each time the caller
                // enumerates it; cmdId is compared with the second payload byte.
                if (Frames == null) return null;

                // Frames whose Payload is missing or shorter than two bytes are skipped.
                return Frames.Where(frame => frame.Source == srcNodeId && frame.Destination == destNodeId && frame.Payload != null && frame.Payload.Count() > 1 && frame.Payload[1] == cmdId);

            }
        };
    }
}
