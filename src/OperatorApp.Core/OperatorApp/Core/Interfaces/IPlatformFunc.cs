using System;
using System.Threading.Tasks;

namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Ping takes the address and an addServers action; neither has a default.
    /// </summary>
    public interface IPlatformFunc
    {
        /// <summary>
        /// Пинг до сервера, выполняется по параметрам из конфигурации программы
        /// </summary>
        /// <returns>true - ответ получен</returns>
        Task<bool> Ping(string address, Action addServers);
    }
}
