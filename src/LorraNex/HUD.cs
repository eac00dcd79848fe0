/*
 * Holds three things: a stat-data container, a HUD panel driven by a TransitionGroup, and a button
 * helper that loads a scene by name. HUD registers itself in the static Instance, which stays null
 * until its Start has run. Callers reach Show and Close through Instance after that.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace LorraNex
{
    /// <summary>
    /// Generic data container for stat name and stat value
    /// </summary>
    public class GenericStatData : UnityEngine.Object
    {
        private string statName;
        private int statValue;
        /// <summary>
        /// Defaults to "normal" until it is set.
        /// </summary>
        private string statFormat = "normal";

        public string StatName
        {
            get { return statName; }
            set { statName = value; }
        }

        public int StatValue
        {
            get { return statValue; }
            set { statValue = value; }
        }

        public string StatFormat
        {
            get { return statFormat; }
            set { statFormat = value; }
        }
    }

    public class HUD : MonoBehaviour
    {
        //----------------------------------
        // INITIALIZATION METHODS
        //----------------------------------

        public static HUD Instance;

        public TransitionGroup transitionGroup;

        void Start()
        {
            // Set instance
            Instance = this;

            // Jump to start state
            transitionGroup.JumpToStart();
            // The panel is reset to its start state and then hidden.
            gameObject.SetActive(false);
        }

        public void Show()
        {
            transitionGroup.TriggerGroupTransition();
        }

        public void Close()
        {
            transitionGroup.TriggerGroupFadeOut();
        }

    }

    public class LoadScene : MonoBehaviour
    {
        public string sceneName;
        public void LoadSceneOnCLick()
        {
            // Loads the scene whose name is set in the inspector.
            Application.LoadLevel(sceneName);
        }
    }
}
