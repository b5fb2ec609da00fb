/*
 * Loads the scene named Test through Loader.SetLoadLevelNoLoader when OnLoadGame is called.
 */
using Astrolords.Datatypes;
using UnityEngine;


    public class MenuController : MonoBehaviour
    {
        public MenuController()
        {

        }
        public void OnLoadGame()
        {
            Loader.SetLoadLevelNoLoader("Test");
        }
    }
