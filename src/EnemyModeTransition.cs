/*
 * Base class for triggers that ask an EnemyMode to become active. Subclasses call Transition when
 * their condition holds. OnDidTransition runs only after a successful switch, and a oneShot
 * trigger stops after its first success.
 */
using UnityEngine;


public class EnemyModeTransition : MonoComponent {

    [InspectorNote("General Settings", "Options for all changes")]
    public bool noteGeneral = false;

    public EnemyMode mode;
    [Tooltip("Only ever fire once in the lifetime of the character.")]
    public bool oneShot;
    /// <summary>
    /// Only successful switches are counted. Nothing here resets it, so oneShot still holds after
    /// the component is disabled and enabled again.
    /// </summary>
    protected int changeCount;
    
    protected Character character;
    protected Enemy enemy;

    public virtual void OnEnable() {
        // Subclasses rely on these lookups, so their OnEnable overrides must call the base first.
        enemy = this.GetComponentUpwards<Enemy>();
        character = this.GetComponentUpwards<Character>();
    }
    
    protected void Transition() {
        if (oneShot && changeCount > 0) { return; }
        if (mode.AttemptTransition(this)) {
            changeCount++;
            OnDidTransition();
        }
    }

    protected virtual void OnDidTransition() {}
}
