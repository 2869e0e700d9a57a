/// <summary>
/// Integer codes for task kinds, task groups and task states; every member's value is set
/// explicitly, starting at UNDEFINED = 0.
/// </summary>
public enum MT_TASK : int
{
    UNDEFINED = 0,
    DWF_GEO = 1,
    DWF = 2,
    PLT = 3,
    PDF = 4,
    JPG = 5,
    PNG = 6,
    ARX = 7,
    NETDLL = 8,
    LISP = 9,
    SCR = 10,
    COPY_FILES = 11,
}

public enum MT_TASK_GROOP : int
{
    UNDEFINED = 0,
    PLOT = 1,
    FILE_SYSTEM = 2,
    ACAD_RUN_APPLIACTION = 3,
    ACAD_RUN_SCRIPT = 4,
}

public enum MT_TASK_STATE : int
{
    UNDEFINED = 0,
    ACTION = 1,
    WAITING = 2,
    CANCEL = 3,
    ERROR = 4,
}
