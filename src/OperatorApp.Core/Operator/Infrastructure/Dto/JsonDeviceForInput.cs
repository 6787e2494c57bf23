/*
 * Holds two groups of device data. The first is entered from outside: serial number, verification
 * dates and attributes. The second is internal: id, type, mount-state flags, phase and the node
 * the device sits in.
 */
using System;

namespace Operator.Infrastructure.Dto
{
    using Enums;

    public class JsonDeviceForInput
    {
        //External

        public string SerialNumber { get; set; }

        /// <summary>
        /// Дата последней поверки
        /// </summary>
        public DateTime? LastVerificationDate { get; set; }

        /// <summary>
        /// Дата следующей поверки
        /// </summary>
        public DateTime? NextVerificationDate { get; set; }

        public JsonDeviceProperty[] Attributes { get; set; }

        //Internal

        public long Id { get; set; }
        public string TypeName { get; set; }
        public long TypeId { get; set; }

        /// <summary>
        /// NotMountedYet and WasDismounted are separate flags, and nothing here stops both from
        /// being set.
        /// </summary>
        public bool NotMountedYet { get; set; }
        public bool WasDismounted { get; set; }
        
        public Phase Phase { get; set; }

        public string NodeName { get; set; }
        public string NodePath { get; set; }
        public long NodeId { get; set; }
    }

}
