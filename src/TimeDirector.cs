using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds one handler per named TimeEvent; the slowest active handler sets the global time scale.
/// </summary>
public class TimeDirector : MonoSingleton<TimeDirector> {

    public TimeEvent[] events;
    public CharacterTimeEvent[] characterEvents; // used in editor for storing data
    Dictionary<string, TimeDirectorHandler> lookupHandler = new Dictionary<string, TimeDirectorHandler>();
    float lastSlowest;
    public float fixedDeltaTime = 0.01f;
    public float minimumDeltaTime = 0.0025f;

    void Awake() {

        Time.fixedDeltaTime = fixedDeltaTime;
        Time.timeScale = 1;

        // Create a world game object controller for all the time events
        foreach (TimeEvent t in events) {
            GameObject newObj = new GameObject(t.name);
            newObj.transform.parent = transform;
            TimeDirectorHandler newHandler = newObj.AddComponent<TimeDirectorHandler>();
            newHandler.timeEvent = t;
            // The handler link lets Update scan handlers without a dictionary lookup; events
            // sharing a name leave only the last one reachable by Trigger.
            t.handler = newHandler;
            lookupHandler[t.name] = newHandler;
        }
    }

    public void Update() {
        // Search through the time events to find the slowest event going on
        float slowest = 1;
        foreach(var e in events) {
            if(e.handler.current < slowest) slowest = e.handler.current;
        }

        // Prevent an actual 0.
        if (Mathf.Approximately(slowest, 0)) slowest = 0.01f;
        
        // Adjust the time scale and fixed delta time accordingly
        if(!Mathf.Approximately(Time.timeScale, slowest)) {
            Time.timeScale = slowest;
            // Keeps physics steps per game second constant: at 0.25 scale, 0.01 becomes 0.0025,
            // the floor; slower scales stay clamped there.
            Time.fixedDeltaTime = Mathf.Clamp(fixedDeltaTime * Time.timeScale, minimumDeltaTime, 1f);
        }

        // When using slow down and the timelapse factor changes, we may need to apply some additional time corrections
        if (!Mathf.Approximately(slowest, lastSlowest)) {
            // Runs only when the factor changes, so sounds started later keep normal pitch until
            // the next change.
            if (slowest < 1 || Mathf.Approximately(slowest, 1)) {
                // Adjust audio pitch based off the timeScale (which we manipulate with slow motion)
                float pitch = Mathf.Clamp(Time.timeScale, 0.2f, 2f);
                // Also fix up currently executing sounds... unless they want not to be timeshifted
                List<AudioObject> sounds = AudioController.GetPlayingAudioObjects();
                for (int i = 0; i < sounds.Count; i++) {
                    AudioObject sound = sounds[i];
                    if (sound.audioItem.DoNotTimeShift) continue;
                    sound.primaryAudioSource.pitch = sound._originalPitch * pitch;
                }
            }
        }
        lastSlowest = slowest;
        
    }

    /// <summary>
    /// Unknown names are ignored.
    /// </summary>
    public void Trigger(string name, GameObject cancelIfDestroyed = null) {
        if (lookupHandler.ContainsKey(name)) {
            lookupHandler[name].Trigger(cancelIfDestroyed);
        }
    }
}

[System.Serializable]
public class TimeEvent {

    public string name;
    public float timeScale;
    public float duration;
    public float transitionInTime;
    public Ease transitionInType = Ease.OutSine;
    public Ease transitionOutType = Ease.InSine;
    public float transitionOutTime;
    [HideInInspector]
    public TimeDirectorHandler handler;
}
