/*
 * Registers the menu sky material and builders for the Menu and Settings scenes, plus two status
 * lines that are evaluated each time status is read. BuildMenu makes the ad and feedback objects
 * once, then a quality controller with three Android levels, a camera, and the menu controller.
 * The menu buttons are NGUI objects whose UIButtonMessage components target the menu object. The
 * shared Button and Checkbox helpers are also used by the multiplayer lobby.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Example
{
    // The main menu and the settings screen, with the ads, feedback and quality objects the menu uses.
    public static partial class Scenes
    {
        static partial void RegisterMenu()
        {
            // The material's name, MenuSky, is the value BuildMenu puts in the quality
            // controller's skyboxName.
            Host.RegisterAsset("Skyboxes/MenuSky", new Material("MenuSky"));
            Host.RegisterScene("Menu", BuildMenu);
            Host.RegisterScene("Settings", BuildSettings);
            // Placeholder so the Multiplayer button works on its own; RegisterMultiplayer runs later and replaces it.
            Host.RegisterScene("Multiplayer", () => { });
            Program.StatusParts.Add(() => "quality=" + QualitySettings.GetQualityLevel());
            // Lists every Checkbox in the loaded scene as name=on/off, for example "Music=on
            // Sound=on" on the settings screen; this is an empty string when there are none.
            Program.StatusParts.Add(() => string.Join(" ", Object.FindObjectsOfType<Checkbox>().Select(c => c.name + "=" + (c.Value ? "on" : "off"))));
        }

        static void BuildMenu()
        {
            // Both keep themselves across loads (their Awake): built on the first visit only, as one scene object.
            if (GameObject.Find("AdvancedAds") == null) new GameObject("AdvancedAds").AddComponent<AdvancedAds>().debug_logs_enabled = true;
            if (GameObject.Find("InfoFeedback") == null) new GameObject("InfoFeedback").AddComponent<InfoFeedback>();

            var quality = new GameObject("QualityController").AddComponent<QualityController>();
            quality.skyboxName = "MenuSky";
            quality.backgroundColor = Color.black;
            // 1 << 8 selects layer 8, the value SceneMovement names GroundLayer.
            quality.qualityCullingMasks = new List<LayerMask> { 1 << 8 };
            // Three levels in rising order: no cubemap with camera distance 40 and culling 15,
            // then cubemap with 60/25, then cubemap with 80/40.
            quality.androidSettings = new List<QualityLevelParams> { Quality(false, 40, 15), Quality(true, 60, 25), Quality(true, 80, 40) };
            var camera = new GameObject("Main Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraCullingQuality>();

            var dark = new GameObject("DarkBackground");
            // The dark background and loading text start inactive; only the controller gets
            // references to them.
            dark.SetActive(false);
            var loading = new GameObject("LoadingText");
            loading.SetActive(false);
            var menu = new GameObject("MenuController");
            var controller = menu.AddComponent<MenuController>();
            controller.darkBackground = dark;
            controller.loadingText = loading;
            menu.AddComponent<MenuAnalytics>();
            // The button's target is the menu object, which also carries MenuAnalytics.
            Button("SettingsButton", menu, "LoadSettings");
            // Two messages are added in this order: the click name, then the load call, both aimed
            // at the menu object.
            Button("SinglePlayerButton", menu, "singleplayerClicked", "LoadSinglePlayer");
            Button("MultiplayerButton", menu, "multiplayerClicked", "LoadMultiPlayer");

            var free = new GameObject("FreeVersionObjects");
            // The more-games button is parented under this inactive object, so it starts hidden,
            // and the object is handed to FreeVersionController.
            free.SetActive(false);
            var more = Button("MoreGamesButton", null, "OpenURL");
            more.AddComponent<GoToStoreScript>();
            more.transform.parent = free.transform;
            new GameObject("FreeVersionController").AddComponent<FreeVersionController>().freeObjects = free;
            new GameObject("StartExample").AddComponent<StartExample>();
        }

        static void BuildSettings()
        {
            Checkbox("Music", "MUSIC_ON");
            Checkbox("Sound", "SOUND_ON");
            Button("BackButton", null, "back").AddComponent<BackButtonReceiver>();
            new GameObject("AdDisplayer").AddComponent<AdDisplayer>();
        }

        /// <summary>
        /// Wraps the single culling distance in a one-element list.
        /// </summary>
        static QualityLevelParams Quality(bool cubemap, float distance, float cull) =>
            new QualityLevelParams { useCubemap = cubemap, cameraDistance = distance, cullingDistances = new List<float> { cull } };

        // An NGUI button: `click <name> OnClick` sends each wired method to its target.
        static GameObject Button(string name, GameObject target, params string[] methods)
        {
            // Adds one UIButtonMessage per method name, in argument order; with no names the
            // result is a bare object. The button is returned so callers can add components or
            // reparent it.
            var button = new GameObject(name);
            foreach (var m in methods)
            {
                var message = button.AddComponent<UIButtonMessage>();
                message.target = target;
                message.functionName = m;
            }
            return button;
        }

        static void Checkbox(string name, string pref)
        {
            // Each checkbox is a button sending Toggle with a checkmark child, on by default and
            // stored under the given prefs key; the lobby later switches Private's default to off.
            var box = Button(name, null, "Toggle");
            var mark = new GameObject(name + "Checkmark");
            mark.transform.parent = box.transform;
            var checkbox = box.AddComponent<Checkbox>();
            checkbox.DefaultValue = true;
            checkbox.SubmitPrefs = pref;
            checkbox.Checkmark = mark;
        }
    }
}
