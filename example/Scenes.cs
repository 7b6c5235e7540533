// The player's scene list (the build settings) and the two small scenes: 0 Splash, 1 Loading, 2 Main, 3 Editor.
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        public static readonly string[] Names = { "Splash", "Loading", "Main", "Editor" };

        /// <summary>Adds the scenes to the engine in build order, once per process.</summary>
        public static void Register()
        {
            if (Engine.SceneCount >= Names.Length)
            {
                // already registered (a second player or test in the same process)
                return;
            }
            Engine.AddScene("Splash", BuildSplash);
            Engine.AddScene("Loading", BuildLoading);
            Engine.AddScene("Main", MainScene.Build);
            Engine.AddScene("Editor", EditorScene.Build);
        }

        /// <summary>Scene 0: the logo, which loads Main in the background and lets it in after two seconds.</summary>
        public static void BuildSplash()
        {
            B.Camera(0, 0);
            SpriteRenderer logo = B.Spr("SplashLogo", (GameObject)null, 0, 0, 0, "splash_logo");
            logo.gameObject.AddComponent<SplashLogo>();
        }

        /// <summary>Scene 1: the loading screen, three pulsing dots while Main loads.</summary>
        public static void BuildLoading()
        {
            B.Camera(0, 0);
            GameObject canvas = B.Canvas();
            GameObject loading = B.Node("Loading", canvas, 0, 0);
            loading.AddComponent<Loading>();
            LoadingDotMotion dots = loading.AddComponent<LoadingDotMotion>();
            dots.dot0 = B.Img("dot0", loading, -40, 0, "loading_dot").gameObject;
            dots.dot1 = B.Img("dot1", loading, 0, 0, "loading_dot").gameObject;
            dots.dot2 = B.Img("dot2", loading, 40, 0, "loading_dot").gameObject;
        }
    }
}
