using OperatorApp.Core.Entities;
using OperatorApp.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace OperatorApp.Core.Interfaces
{
    /// <summary>
    /// Сервис данных заданий сборщика
    /// </summary>
    public interface ITasksDataService
    {
        /// <summary>
        /// Загрузить список папок заданий
        /// </summary>
        Task<List<TrackTask>> GetTasks();

        /// <summary>
        /// Загрузить список объектов
        /// </summary>
        IList<TrackPoint> GetObjects(TrackTask task);

        /// <summary>
        /// Текущий объект
        /// </summary>
        TrackPoint CurrentObject { get; set; }
        /// <summary>
        /// Текущий счётчик
        /// </summary>
        TrackMeter CurrentMeter { get; set; }
        /// <summary>
        /// Текущий счётчик в режиме замены
        /// </summary>
        TrackMeterReplace CurrentMeterReplace { get; set; }
        /// <summary>
        /// Текущее задание
        /// </summary>
        TrackTask CurrentTask { get; set; }

        /// <summary>
        /// Загрузить список счётчиков в объекте
        /// </summary>
        /// <param name="parent">Объект на котором расположены счётчики</param>
        IList<TrackMeterBase> GetMeters(TrackPoint parent);

        /// <summary>
        /// Получить список счётчиков для отправки на сервер
        /// </summary>
        IList<DbMeterBase> GetDbMetersToSend();

        /// <summary>
        /// Получить список всех счётчиков, участвующих в замене
        /// </summary>
        IList<DbMeterReplace> GetAllMetersReplace();

        /// <summary>
        /// Получить счетчик, значения которого были введены/сохранены
        /// </summary>
        /// <param name="meterBase">Счётчик на который распространяются значения</param>
        Task<DbMeterBase> GetDbMeter(TrackMeterBase meterBase);

        /// <summary>
        /// Загрузить список дополнительных свойств счётчика
        /// </summary>
        /// <param name="meter">Счётчик</param>
        /// <returns>Свойства</returns>
        ICollection<CommonProperty> GetProperties(TrackMeter meter);

        /// <summary>
        /// Сохранить задание сборщика
        /// </summary>
        /// <param name="operator">Задание</param>
        Task SaveDtoExists(OperatorApp.Core.Dto.TrackTypes.OperatorDto @operator);

        /// <summary>
        /// Обновить данные счетчика в БД
        /// </summary>
        /// <param name="meterBase">Счетчик</param>
        Task UpdateDbMeter(TrackMeterBase meterBase);
        /// <summary>
        /// Removal returns void while install returns a Task, so only the install can be awaited or
        /// observe failures.
        /// </summary>
        void UpdateDbMeterRemove(TrackMeterReplace meter);
        Task UpdateDbMeterInstall(TrackMeterReplace meter);

        /// <summary>
        /// Обновить состояние считывания данных в БД
        /// </summary>
        /// <param name="meter">Счетчик</param>
        void UpdateReadState(TrackMeterReplace meter);

        /// <summary>
        /// Обновить состояние считывания данных в БД
        /// </summary>
        /// <param name="meterId">Id счетчика</param>
        /// <param name="readState">Состояние считывания</param>
        Task UpdateReadState(int meterId, int readState);

        /// <summary>
        /// Проверить, завершено ли задание
        /// </summary>
        /// <param name="trackTask">Задание</param>
        bool isTaskComplete(TrackTask trackTask);

        /// <summary>
        /// Сохранить путь к фото в БД
        /// </summary>
        /// <param name="dbMeterId">Id счетчика в БД</param>
        /// <param name="pathphoto">Путь до фото</param>
        /// <param name="comment">Комментарий</param>
        void AddMeterPhoto(int dbMeterId, string pathphoto, string comment);

        /// <summary>
        /// Удаление фотографии
        /// </summary>
        /// <param name="meter">Счетчик</param>
        /// <param name="pathPhoto">Путь до фото</param>
        void RemoveMeterPhoto(TrackMeter meter, string pathPhoto);

        /// <summary>
        /// Загрузить список фотографий из БД
        /// </summary>
        /// <param name="dbMeterId">Id счетчика в БД</param>
        /// <returns>Список фотографий</returns>
        Task<IList<string>> LoadPhotos(int dbMeterId);

        /// <summary>
        /// Загрузить пути до фотографий для отправки на сервер
        /// </summary>
        /// <param name="meterBase">Счетчик</param>
        /// <returns>Пути сфотографий</returns>
        IList<DbMeterPhoto> LoadPhotosToSend(DbMeterBase meterBase);

        /// <summary>
        /// Загрузить значения из БД
        /// </summary>
        /// <typeparam name="T">Тип значения</typeparam>
        /// <param name="key">Ключ</param>
        /// <returns>Значение</returns>
        Task<T> GetParam<T>(string key);

        /// <summary>
        /// Сохранить значение в БД
        /// </summary>
        /// <typeparam name="T">Тип значения</typeparam>
        /// <param name="key">Ключ</param>
        /// <param name="param">Значение</param>
        Task SaveParam<T>(string key, T param);

        /// <summary>
        /// Сохранить изменения в БД
        /// </summary>
        Task SaveChangesAsync();

        /// <summary>
        /// Очистить БД
        /// </summary>
        Task Clear();

        /// <summary>
        /// Migrate returns void, so callers cannot await it before the other data calls.
        /// </summary>
        void Migrate();
    }
}
