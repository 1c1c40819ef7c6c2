// A plain stand-in of the game engine's UI and events, not the engine itself: only the members that
// src/, the example and the tests call. Nothing is drawn; Player.Screen lists what would show.
using System.Collections.Generic;

namespace UnityEngine.Events {

public delegate void UnityAction();

public class UnityEvent {
    readonly List<UnityAction> listeners = new List<UnityAction>();

    public void AddListener(UnityAction call) {
        listeners.Add(call);
    }

    public void Invoke() {
        foreach (UnityAction call in listeners.ToArray()) {
            call();
        }
    }

    /// <summary>A new event with the same listeners, for a copied object.</summary>
    internal UnityEvent Copy() {
        var copy = new UnityEvent();
        copy.listeners.AddRange(listeners);
        return copy;
    }
}

}

namespace UnityEngine.UI {

public class Text : Behaviour {
    public string text = string.Empty;
    public Color color;
}

public class Image : Behaviour {
    public Sprite sprite;
}

/// <summary>What the player can click: a click runs the listeners unless it is not
/// interactable.</summary>
public class Selectable : Behaviour {
    public bool interactable = true;
    public Events.UnityEvent onClick = new Events.UnityEvent();
}

public class Button : Selectable {
}

/// <summary>A click flips isOn, then runs the listeners.</summary>
public class Toggle : Selectable {
    public bool isOn;
}

}
