namespace Operator.Infrastructure.Dto.Reporting
{
    using System;

    /// <summary>
    /// Reports/StartBuildingReport2 result
    /// </summary>
    public class StartBuildingReportResultDto
    {
        /// <summary>
        /// Queue id used to follow the report being built.
        /// </summary>
        public Guid IdInQueue { get; set; }

        /// <summary>
        /// Email impersonated user
        /// </summary>
        public string ImpersonatingUserEmail { get; set; }
    }
}
