/*
 * While present under a move, forces its character's visibility, shadow visibility and flash tint
 * on every physics step, and restores the defaults when destroyed.
 */
using UnityEngine;

public class MoveRender : MonoComponent {

    Move thisMove;
    public bool renderCharacter = true;
    public bool renderShadow = true;
    public Color color = Color.white;

    void Awake() {
        // Figure out the move we're attached under
        thisMove = transform.parent.GetComponent<Move>();
        if (!thisMove) Debug.LogWarning("Linker can't find its move--weird hierarchy?", this);
    }

    void FixedUpdate() {
        // Reapplied every fixed step, so these values override others while this exists; relies on
        // the parent Move found in Awake.
        thisMove.character.SetVisible(renderCharacter);
        thisMove.character.shadow.SetVisible(renderShadow);

        // White counts as no tint, so the flash color is left untouched then.
        if(!Colorx.Approximately(color, Color.white)) {
            thisMove.character.flash.SetColor(color);
        }
    }

    void OnDestroy() {
        if(thisMove && thisMove.character) {
            thisMove.character.SetVisible(true);
            thisMove.character.shadow.SetVisible(true);
            thisMove.character.flash.SetColor(0);
        }
    }

}
