/*
 * Defines the analytics enums: log verbosity from None (0) to All (3), user gender, and the
 * outcomes of recording an event.
 */
using UnityEngine;

namespace Analytics {
    public enum LogLevel {
        None = 0,
        CriticalOnly = 1,
        Debug = 2,
        All = 3
    }

    public enum UserGender {
        None = 0,
        Male = 1,
        Female = 2
    }

    public enum EventRecordStatus {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed
    }
}
