using System.Runtime.InteropServices;

namespace rallaLin
{
    // Events journaling interface

    [Guid("AB634004-F13D-11D0-A459-004095E1DAEA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAsyncEvent
    {
        // AddIn must support this interface
        // 1C:Enterprise calls IAsynchEvent interface methods on ASynchronized Event settings
        // AddIn provides internal event queue needed to store the data of asynchrounous events
        // The queue depth can be controlled by 1C:Enterprise using SetEventBufferDepth() method. The queue first entry
        // corresponds to the oldest event. If new event is received when the saturated queue does not
        // contain empty entries, oldest event is deleted and the new event
        //  is added to the queue end.
        // If EventBufferDepth() is called with zero parameter, AddIn clears events queue and switches
        // to synchrone data transfer mode (that means
        // all events are sent to 1C:Enterprise using ExternalEvent() method at once when
        // they take place).

        //  Устанавливает глубину асинхронной очереди событий

        void SetEventBufferDepth(int depth);

        // Возвращает глубину асинхронной очереди событий

        void GetEventBufferDepth(ref long depth);

        // Передаёт внешнее событие: источник, сообщение и произвольные данные

        void ExternalEvent(
            [MarshalAs(UnmanagedType.BStr)] string source,
            [MarshalAs(UnmanagedType.BStr)] string message,
            [MarshalAs(UnmanagedType.BStr)] string data);

        /// <summary>
        /// As an IUnknown interface the host binds by vtable slot in declaration order; keep
        /// members in this order and insert none between them.
        /// </summary>
        void CleanBuffer(); // Clears events queue
    }
}
