namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Both scans are synchronous and return arrays, so one scan may yield several strings.
    /// </summary>
    public interface IScanner
    {
        /// <summary>
        /// Сканировать штрих-код
        /// </summary>
        /// <returns></returns>
        string[] ScanBarCode();

        /// <summary>
        /// Сканироват значение
        /// </summary>
        /// <returns></returns>
        string[] ScanValue();
    }
}
