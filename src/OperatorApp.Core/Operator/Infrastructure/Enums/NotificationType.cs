namespace Operator.Infrastructure.Enums
{
	/// <summary>
	/// Тип уведомления
	/// </summary>
	public enum NotificationType
	{
		/// <summary>
		/// Информация была доставлена
		/// </summary>
		Success,

		/// <summary>
		/// Информация частично была доставлена
		/// </summary>
		Information,

		/// <summary>
		/// Информация не была доставлена
		/// </summary>
		Warning
	}
}
