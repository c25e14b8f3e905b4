/*
 * Moves the owning character's hostility by a fixed step per combat event. With the default
 * values, hostility rises when this character or a friend is hit, or a friend is killed. It falls
 * when this character or a friend lands a hit.
 */
using UnityEngine;

public class HostilityModify : MonoComponent {

    [InspectorNote("Modify Hostility", "Modify character's hostility level in response to:")]
    public bool noteHostility;
    
    public float weGetHit = 0.35f;

    public float weHitOpponent = -0.75f;
    
    public float friendGetsHit = 0.25f;

    public float friendHitsOpponent = -0.15f;

    public float friendKilled = 0.5f;

    private Character character;
    
    private void Awake() {
        // Looked up once in Awake and reused by every handler.
        character = Helpers.GetComponentUpwards(gameObject, typeof(Character)) as Character;
    }

    private void OnHitBy(Move move) {
        character.AddHostility(weGetHit);
    }

    private void OnHitOpponent(Move move) {
        character.AddHostility(weHitOpponent);
    }
    
    private void OnFriendHit(Move move) {
        character.AddHostility(friendGetsHit);
    }
    
    private void OnFriendHitOpponent(Move move) {
        character.AddHostility(friendHitsOpponent);
    }

    private void OnFriendKilled(Move move) {
        character.AddHostility(friendKilled);
    }
}
