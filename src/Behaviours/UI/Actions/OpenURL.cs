/*
 * Opens a URL when pressed, or defers it when waitForExit is set. In that case the first press
 * creates a persistent loader object carrying OpenURLOnQuit with the URL. A later press opens the
 * URL at once, clears waitForExit and destroys that loader.
 */
using Assets.Scripts.Behaviours.Utilities;
using Assets.Scripts.Other.UI;
using UnityEngine;

namespace Assets.Scripts.Behaviours.UI.Actions
{
    public class OpenURL : ButtonAction
    {
        const string GAME_OBJECT_NAME = "URL Loader - On Quit";
        public string URL;
        public bool waitForExit;

        private bool activatedOnce;
        private GameObject loaderGO;

        public override void Preform()
        {
            if(activatedOnce)
            {
                Open();
                waitForExit = false;
                Destroy(loaderGO);
                return;
            }            

            if (!waitForExit)
            {
                Open();
                return;
            }

            // A loader is made only if this instance has none and no object with that name exists.
            // If another OpenURL's loader is found, none is made and activatedOnce stays false.
            if(loaderGO == null && GameObject.Find(GAME_OBJECT_NAME) == null)
            {
                loaderGO = new GameObject(GAME_OBJECT_NAME);
                // Keeps the loader alive across scene loads.
                DontDestroyOnLoad(loaderGO);
                OpenURLOnQuit urlOnQuit = loaderGO.AddComponent<OpenURLOnQuit>();
                urlOnQuit.URL = URL;
                activatedOnce = true;
            }
        }

        void Open()
        {
            UnityEngine.Application.OpenURL(URL);
            activatedOnce = false;
        }
    }
}
