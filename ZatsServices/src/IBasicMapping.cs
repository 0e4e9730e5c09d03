/*
 * Declares a basic set operation that takes a value and a source NodeTag and returns a bool, and a
 * getter that returns a BASIC_REPORT. That type comes from the static import of
 * COMMAND_CLASS_BASIC_V2.
 */
using static COMMAND_CLASS_BASIC_V2;
using ZWave.Devices;

namespace Zats.Services
{
    public interface IBasicMapping
    {
        bool BasicSet(byte value, NodeTag srcNode);
        BASIC_REPORT BasicV2Get();
    }
}
