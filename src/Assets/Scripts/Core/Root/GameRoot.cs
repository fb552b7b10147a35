/*
 * Scene root view that builds GameContext in Awake, starting all game bindings.
 */
using UnityEngine;
using strange.extensions.context.impl;

public class GameRoot : ContextView {

    public GameRoot():base()
    {

    }

    // Use this for initialization
    void Awake () {
        context = new GameContext(this);
    }
}
