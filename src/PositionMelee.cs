/*
 * Each physics step, targets a point on the line from the player through this enemy. The distance
 * blends normal and hostile by hostility, adds space per enemy.order, and wavers with Perlin
 * noise. Awake randomises the tuning per instance so grouped enemies do not move in step.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PositionMelee : MonoComponent {
		
	private Enemy enemy;
	private EnemyMover mover;
	private Character character;
	
	[InspectorNote("Normal Distance","Target position from player when hostility is 0")]
	public bool noteClose = false;
	[FormerlySerializedAs("close")]
	public float normal = 2.0f;
	[FormerlySerializedAs("closeDither")]
	public float normalDither = 0.1f;
	
	[InspectorNote("Hostile Distance","As hostility goes up, move to here")]
	public bool noteFar = false;
	[FormerlySerializedAs("far")]
	public float hostile = 3.5f;
	[FormerlySerializedAs("farDither")]
	public float hostileDither = 0.1f;
	
	[InspectorNote("Spacing","Leave this much space between characters.")]
	public bool noteSpacing = false;
	public float space = 0.6f;
	public float spaceDither = 0.1f;
	
	[InspectorNote("Noise","Target distance wavers back and forth")]
	public bool noteNoise = false;
	public float noiseSpeedX = 1.0f;
	public float noiseSpeedY = 3.0f;
	public float noiseScale = 2.0f;
	
	void Awake() {
		enemy = this.GetComponentUpwards<Enemy>();
		mover = this.GetComponentUpwards<EnemyMover>();
		character = this.GetComponentUpwards<Character>();
		
		// Example: normal 2 with dither 0.1 becomes a value between 1.8 and 2.2.
		normal *= Random.Range(1.0f-normalDither,1.0f+normalDither);
		space *= Random.Range(1.0f-spaceDither,1.0f+spaceDither);
		hostile *= Random.Range(1.0f-hostileDither,1.0f+hostileDither);
		noiseSpeedX *= Random.Range(0.8f,1.2f);
		noiseSpeedY *= Random.Range(0.8f,1.2f);
		noiseScale *= Random.Range(0.8f,1.2f);
	}
	
	void FixedUpdate() {
		if (!enemy.player || enemy.player.character.state.Is("Dead")) {
			return;
		}
		
		// Flattened so only the horizontal side of the player matters.
		var dir = (transform.position-enemy.player.transform.position);
		dir.y = 0.0f;
		dir.Normalize();
		
		// Example: normal 2, hostile 3.5, hostility 0.5 gives 2.75. Space 0.6 at order 2 adds 1.2
		// for 3.95. The noise then adds about ±0.5 times noiseScale.
		float distance = Mathf.Lerp(normal,hostile,Mathf.Clamp01(character.hostility));
		distance += space*enemy.order;
		distance += (Mathf.PerlinNoise(Time.time*noiseSpeedX,Time.time*noiseSpeedY)-0.5f)*noiseScale;
	
		mover.target = enemy.player.transform.position + dir*distance;
	}
}
