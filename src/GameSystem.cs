/*
 * Runs the round from the main camera. It holds the score, the difficulty and the live counts of
 * prompts and parasites, which Entity, Parasite and StartingEntity change before calling back into
 * it. Each completed prompt calls SpawnEntities, which plays a sound, shakes the camera, tops up
 * parasites, raises the difficulty and refills prompts. EndGame clears tagged objects and shows a
 * new starting prompt, and ResetGame zeroes the score when that prompt is first pressed.
 */
using UnityEngine;

public class GameSystem : MonoBehaviour {
	
	public GameObject entityPrefab;
	public GameObject parasitePrefab;
	public GameObject startingPrefab;
	public GameObject scoreContainer;
	public GameObject blinkContainer;
	public int score;
	public int entityCount;
	public int parasiteCount;
	public int difficulty;
	private int currentEntity;
	private int currentParasite;
	public AudioClip GameOverSound;
	public AudioClip[] completeSounds;
	/// <summary>
	/// Both arrays are used as rings: currentEntity and currentParasite wrap at the array length,
	/// so old slots are overwritten in turn.
	/// </summary>
	private GameObject[] entities = new GameObject[10]; //Let's just hope for less than 10 at the same time, ok ?
	private GameObject[] parasites = new GameObject[20]; //Let's just hope for less than 20 at the same time, ok ?
	public int nextThreshold = 5;
	
	KeyCode[] availableKeys = new KeyCode[] {
	KeyCode.A,
		KeyCode.B,
		KeyCode.C,
		KeyCode.D,
		KeyCode.E,
		KeyCode.F,
		KeyCode.G,
		KeyCode.H,
		KeyCode.K,
		KeyCode.L,
		KeyCode.M,
		KeyCode.N,
		KeyCode.O,
		KeyCode.P,
		KeyCode.Q,
		KeyCode.R,
		KeyCode.S,
		KeyCode.T,
		KeyCode.U,
		KeyCode.V,
		KeyCode.W,
		KeyCode.X,
		KeyCode.Y,
		KeyCode.Z,
		KeyCode.Space,
		KeyCode.Return
	};
	
	private Vector3 originPosition;
	private Quaternion originRotation;
	private float shake_intensity;
	private float shake_decay = 0.002f;
	private float coef_shake_intensity = 0.05f;
	
	void Awake () {
		// The camera's rest pose: every shake centres on it and nothing else moves the camera.
		originPosition = transform.position;
		originRotation = transform.rotation;
	}
	
	void Update () {
		// Each frame jitters the camera around its rest pose by up to shake_intensity, which falls
		// by 0.002 per frame, so a shake of 0.05 lasts about 25 frames.
		if (shake_intensity > 0)
		{
			transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.y + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity)*.2f);
			shake_intensity -= shake_decay;
		}
	}
	
	public void SpawnEntities(){
		audio.PlayOneShot(completeSounds[Random.Range(0, completeSounds.Length)]);
		ShakeCam();
		SpawnParasites();
		// The threshold doubles at each step, so difficulty rises at scores 5, 10, 20, 40 and so
		// on.
		if(score >= nextThreshold){
			difficulty++;
			nextThreshold+=nextThreshold;
		}
		// Adds prompts until entityCount reaches 2 + difficulty, with a cap of 10. For example, at
		// difficulty 1 with entityCount already dropped to 2, i runs only at 2 and one prompt is
		// added.
		for(int i = entityCount; i <=  1 + difficulty; i++){
			if(entityCount == entities.Length){
				break;
			}
			entities[currentEntity] = Instantiate(entityPrefab, new Vector3(Random.Range(-30.5f,30.5f), Random.Range(-27.5f,32.5f), 50), Quaternion.identity) as GameObject;
			entities[currentEntity].GetComponent<Entity>().SetKey(availableKeys[Random.Range(0, availableKeys.Length)]);
			entityCount ++;
			currentEntity ++;
			if(currentEntity >= entities.Length){
				currentEntity = 0;
			}
		}
	}
	
	public void SpawnParasites(){
		// Tops up parasites in the same way, to 2 * difficulty + 1 of them, with a cap of 20;
		// difficulty 2 keeps five alive.
		for(int i = parasiteCount; i <=  2*difficulty; i++){
			if(parasiteCount == parasites.Length){
				return;
			}
			parasites[currentParasite] = Instantiate(parasitePrefab, new Vector3(Random.Range(-30.5f,30.5f), Random.Range(-27.5f,32.5f), 70), Quaternion.identity) as GameObject;
			parasiteCount ++;
			currentParasite ++;
			if(currentParasite >= parasites.Length){
				currentParasite = 0;
			}
		}
	}
	
	public void EndGame(){
		audio.PlayOneShot(GameOverSound);
		scoreContainer.guiText.text = "Score: " + score;
		GameObject[] all_to_destroy = GameObject.FindGameObjectsWithTag("ToDestroy");
		for(int i = 0; i < all_to_destroy.Length; i++){
			Destroy(all_to_destroy[i]);
		}
		// Score and difficulty are left for ResetGame, which the new starting prompt calls on its
		// first press.
		entityCount = 0;
		currentEntity = 0;
		scoreContainer.SetActive(true);
		Instantiate(startingPrefab, new Vector3(0.5f, 0.5f, 50), Quaternion.identity);
	}
	
	public void ResetGame(){
		score = 0;
		difficulty = 0;
		nextThreshold = 5;
		scoreContainer.SetActive(false);
	}
	
	void ShakeCam( ) {
		shake_intensity = coef_shake_intensity;
	}
	
}
