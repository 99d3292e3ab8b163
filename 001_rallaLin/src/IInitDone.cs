using System.Runtime.InteropServices;

namespace rallaLin
{
    // Basic interface that must be supported by AddIn
    [Guid("AB634001-F13D-11d0-A459-004095E1DAEA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInitDone
    {
        // Вызывается при инициализации компоненты
        // Передается IDispatch подключения

        void Init([MarshalAs(UnmanagedType.IDispatch)] object connection);

        // Вызывается перед выгрузкой компоненты
        void Done();

        // Используется системой для получения массива информационных строк
        // о компоненте
        void GetInfo([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)] ref object[] info);
    }
}
