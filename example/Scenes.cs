using UnityEngine;

namespace Example
{
    // The scenes the scripts load, built in code with only the objects and inspector values their jobs need.
    public static partial class Scenes
    {
        public static void Register()
        {
            Host.RegisterScene(SceneManager.backendConnector, () => { });
            Host.RegisterScene(SceneManager.mainMenu, () => { });
        }
    }
}
