/*
 * Event keys for MsgDispatcher, covering install, scene loading and gameplay readiness.
 */
namespace GameCore
{
    public enum GlobalEventType
    {
        INSTALL_ONPROGRESS,
        INSTALL_FINISH,
        STARTUPSCENE_PROGRESS,
        LOADSCENE_END,
        GAMEPLAY_READY,
        START_PRELOADSCENE,
    }
}
