using UnityEngine;

/// <summary>
/// Offers a follow-up move while on. It fires once, on input or when forced by state, then stays
/// triggered until isTriggered is cleared elsewhere.
/// </summary>
public class MoveLink : MonoComponent {

    public Move move;
    bool wasOn;
    public bool on = false;
    public bool forceTrigger = false;
    public StateCheck forceTriggerStateRequirement;
    public StateCheck triggerIfState;
    public AnimationClip overrideMoveAnimation;
    [HideInInspector] public bool isTriggered = false;

    Move thisMove;

    public bool send = true;

    void Awake() {
        // Figure out the move we're attached under
        thisMove = transform.parent.GetComponent<Move>();
        if(!thisMove) Debug.LogWarning("Linker can't find its move--weird hierarchy?", this);
    }

    void Start() {
        wasOn = on;
        if (!move) {
            Debug.LogWarning("Linker with no move set: " + transform.parent.name + " > " + name, this);
            // Disabling stops FixedUpdate, so a link without a move never registers with combat.
            enabled = false;
        }
        if(move && on) LinkOn();
    }

    void FixedUpdate() {

        if (!wasOn && on) LinkOn();
        if (wasOn && !on) LinkOff();
        wasOn = on;

        // ONLY TRIGGER ONCE
        if (isTriggered || !move) return;

        // Any input on the target move that is pressed this step sets triggered; this path only
        // flags it and leaves the combat code to start the move.
        if (move.CanPerformBy(thisMove.character)) {
            // To trigger, it needs to fill these conditions:
            // 1) The move has an InputType in the context
            // 2) The input type is triggered
            InputType[] inputs = move.GetComponents<InputType>();
            foreach(InputType input in inputs) {
                if(input.TriggerDown()) {
                    isTriggered = true;
                }
            }
        }

        // OBVIOUSLY IF WE WANT TO JUST FORCE THE MOVE IT'S EASY TO TRIGGER
        if (on && (forceTrigger || triggerIfState.Check(thisMove.character.state, false))) {

            // ONE ADDITIONAL STEP: BEFORE FORCING A MOVE, CHECK FORCE STATE REQUIREMENT
            if (forceTriggerStateRequirement.Check(thisMove.character.state)) {
                isTriggered = true;
                // The forced path starts the move itself, with an optional animation override.
                thisMove.character.StartCoroutine(thisMove.character.DoMove(move, overrideMoveAnimation)); // force trigger
            }
        }
    }

    void LinkOn() {
        if (thisMove && thisMove.character)
            thisMove.character.combat.LinkerBegin(this);
    }

    void LinkOff() {
        if (thisMove && thisMove.character)
            thisMove.character.combat.LinkerEnd(this);
    }

    void OnDestroy() {
        // Unregisters a live link so combat keeps no reference to a destroyed linker.
        if (on) LinkOff();
    }

}
