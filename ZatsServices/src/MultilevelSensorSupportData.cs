using System.Collections.Generic;

namespace Zats.Services
{
    /// <summary>
    /// Multilevel Sensor Command Class data: the sensor types with their scales.
    /// </summary>
    public class MultilevelSensorSupportData : CommandClassSupportData
    {
        [NestedControl(1)]
        public List<MultilevelSensorType> Sensors { get; set; }
    }
}
