namespace OperatorApp.Infrastructure.Connectivity
{
    /// <summary>
    /// Шаги запроса текущих данных прибора (MeterReadState.ReadCurrentState, DbMeterReplace.ReadDataStep).
    /// </summary>
    public static class ReadDataStep
    {
        public const int RequestSent = 1;
        public const int Success = 2;
        public const int NotSuccess = 3;
    }
}
