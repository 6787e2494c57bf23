/*
 * Bundles network settings: parameter groups, parameter types keyed by int, paramData rows as
 * lists of object arrays, an int list, an optional three-phase flag, date bounds and additional
 * parameters.
 */
namespace Operator.Infrastructure.Dto.NetworkSettings
{
    using System;
    using System.Collections.Generic;

    public class NetworkSettings
    {
        public List<ParamGroup> groups { get; set; }

        public Dictionary<int, List<NetworkParamTypes>> paramTypes { get; set; }
        public List<List<object[]>> paramData { get; set; }
        public List<int> paramDataIdxToParamTypeId { get; set; }
        public bool? HasMeterThreePhase { get; set; }

        public List<DateTime> dateBounds { get; set; }

        public List<NetworkAddParameter> AdditionalParameters { get; set; }
    }
}
