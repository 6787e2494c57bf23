using System.Threading.Tasks;
using OperatorApp.Core.Entities;
using OperatorApp.Core.Models;

namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Сервис обмена данными
    /// </summary>
    public interface ISyncService
    {
        /// <summary>
        /// Провести процедуру синхронизации
        /// </summary>
        /// <returns>Информация о синхронизации</returns>
        Task<ConnectionResult> Syncronize();

        /// <summary>
        /// Отправить список установленных/замененнных ПУ на сервер
        /// </summary>
        /// <returns>Информация о синхронизации</returns>
        Task<ConnectionResult> SendMountDetail(DbMeterReplace dbMeterMount);

        /// <summary>
        /// Разрешена ли автосинхронизация
        /// </summary>
        /// <returns>Разрешена или нет</returns>
        Task<bool> IsAllowAutoSync();

        /// <summary>
        /// Нужно ли выполнять обмен данными
        /// </summary>
        /// <returns>Требуется выполнить или нет</returns>
        Task<bool> IsNeedToSync();
    }
}
