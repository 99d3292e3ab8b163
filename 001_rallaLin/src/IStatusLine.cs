using System.Runtime.InteropServices;

namespace rallaLin
{
    /// <summary>
    /// The Guid is the IID the host asks for; changing it or the member order stops the host from
    /// binding.
    /// </summary>
    [Guid("AB634005-F13D-11D0-A459-004095E1DAEA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IStatusLine
    {
        // 1C:Enterprise calls SetStatusLine() method setting this interface – the method
        // is not used
        // 1С: предприятие вызывает метод SetStatusLine из интерфейса
        // IStatusLine, который не используется

        void SetStatusLine([MarshalAs(UnmanagedType.BStr)] string bstrStatusLine);

        // 1C:Enterprise calls ResetStatusLine() method setting this interface – the method
        // is not used
        // 1С: предприятие вызывает метод ResetStatusLine из интерфейса
        // IStatusLine, который не используется

        void ResetStatusLine();
    }
}
