using OperatorApp.Core.Dto.TrackTypes;
using System;
using System.Collections.Generic;

namespace OperatorApp.Core.Dto.TrackTypes
{
    /// <summary>
    /// Task result sent to the server.
    /// </summary>
    public class TaskSendDto
    {

        public int Id { get; set; }

        public string Name { get; set; }

        public DateTime DT_Created { get; set; } //DateTime.UtcNow	DT_Created ID системы
        public DateTime DT_FromFact { get; set; }//DateTime.UtcNow	DT_FromFact ID системы
        public DateTime DT_ToFact { get; set; } //DateTime.UtcNow	DT_ToFact ID системы

        /// <summary>
        /// On export, only meters that have values belong in this list.
        /// </summary>
        public List<MeterSendDto> Meters { get; set; }//точки учета. Только при import (всегда полного) значение точки учета обновляем, при export - только те точки учета, у которых есть значения
    }

}
