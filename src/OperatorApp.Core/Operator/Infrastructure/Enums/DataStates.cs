using System;

namespace Operator.Infrastructure.Enums
{
    /// <summary>
    ///     Состояния данных
    /// </summary>
    [Flags]
    public enum DataStates
    {
        /// <summary>
        ///     Нет состояния
        /// </summary>
        None = 0,

        /// <summary>
        ///     Данные с точек по каналу 1
        /// </summary>
        Data1 = 1,

        /// <summary>
        ///     Данные с точек по каналу 2
        /// </summary>
        Data2 = 2,

        /// <summary>
        ///     Данные с точек по каналу 3
        /// </summary>
        Data4 = 4,

        /// <summary>
        ///     Данные с точек по каналу 4
        /// </summary>
        Data8 = 8,

        /// <summary>
        ///     Данные с точек по каналу 5
        /// </summary>
        Data16 = 16,

        /// <summary>
        ///     Данные с точек по каналу 6
        /// </summary>
        Data32 = 32,

        /// <summary>
        ///     Данные с точек по каналу 7
        /// </summary>
        Data64 = 64,

        /// <summary>
        ///     Данные с точек по каналу 8
        /// </summary>
        Data128 = 128,

        /// <summary>
        ///     Данные с точек по каналу 9
        /// </summary>
        Data256 = 256,

        /// <summary>
        ///     Данные с точек по каналу 10
        /// </summary>
        Data512 = 512,

        /// <summary>
        ///     Данные с точек по каналу 11
        /// </summary>
        Data1024 = 1024,

        /// <summary>
        ///     Данные с точек по каналу 12
        /// </summary>
        Data2048 = 2048,

        /// <summary>
        ///     Данные с точек по каналу 13
        /// </summary>
        Data4096 = 4096,

        /// <summary>
        ///     Данные с точек по каналу 14
        /// </summary>
        Data8192 = 8192,

        /// <summary>
        ///     Ручной ввод данных
        /// </summary>
        ManualInput = 16384,

        /// <summary>
        ///     Данные с точек по каналу 16
        /// </summary>
        Data32768 = 32768,

        /// <summary>
        ///     Данные с точек по каналу 17
        /// </summary>
        Data65536 = 65536,

        /// <summary>
        ///     Данные с точек по каналу 18
        /// </summary>
        Data131072 = 131072,

        /// <summary>
        ///     Данные с точек по каналу 19
        /// </summary>
        Data262144 = 262144,

        /// <summary>
        ///     Данные с точек по каналу 20
        /// </summary>
        Data524288 = 524288,

        /// <summary>
        ///     Данные с точек по каналу 21
        /// </summary>
        Data1048576 = 1048576,

        /// <summary>
        ///     Данные зашлюзованы в базу данных
        /// </summary>
        Locked = 2097152
    }
}
