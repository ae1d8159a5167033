/*
 * The scene's one window manager, reachable as a scene-local singleton by windows that do not know
 * which scene manager holds it. wndManager is set as Unity's Inspector would: the same wqWindowManager
 * that the scene's GUI manager (MainMenuManager, GameGUIManager, MetaMapManager, ...) holds.
 */
namespace elrorel
{
    public class wqSingleWindowManager : wqLocalSingletonBehaviour<wqSingleWindowManager>
    {
        public wqWindowManager wndManager;
    }
}
