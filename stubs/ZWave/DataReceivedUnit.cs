// Stand-in for the maker's Z-Wave library: a received frame and the operations a handler answers it with.
using System.Collections.Generic;
using ZWave.BasicApplication.Operations;
using ZWave.Devices;
using ZWave.Enums;

namespace ZWave
{
    /// <summary>
    /// A frame as the application gets it: decrypted, with the end points taken from its Multi Channel encapsulation.
    /// </summary>
    public record AchData(NodeTag SrcNode, NodeTag DstNode, byte[] Command, SecuritySchemes SecurityScheme);

    public class DataReceivedUnit
    {
        public AchData DataFrame { get; }
        public List<ApiOperation> NextActionItems { get; } = new List<ApiOperation>();

        public DataReceivedUnit(AchData dataFrame)
        {
            DataFrame = dataFrame;
        }

        /// <summary>
        /// Replaces the operations run once the handler returns; no argument leaves none.
        /// </summary>
        public void SetNextActionItems(params ApiOperation[] items)
        {
            NextActionItems.Clear();
            NextActionItems.AddRange(items);
        }
    }
}
