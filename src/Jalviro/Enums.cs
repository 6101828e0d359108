/*
 * Defines enums for a stopped-or-running game state and three panel levels.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;



namespace Jalviro{
    public enum GameState{
        Stop,
        Runtime,
    }

    public enum panelLevel{
        Normal,
        Window,
        Tips,
    }

}
