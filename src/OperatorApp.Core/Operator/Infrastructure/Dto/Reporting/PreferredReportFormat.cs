namespace Operator.Infrastructure.Dto.Reporting
{
	/// <summary>
	/// Предпочитаемый формат развертывания отчета
	/// </summary>
	public enum PreferredReportFormat
	{
		/// <summary>
		/// Pdf-файл
		/// </summary>
		Pdf = 0,

		/// <summary>
		/// MHTML-файл
		/// </summary>
		Html = 1
	}
}
