/*
 * A prompt bound to one key, which the player grows by holding that key and which starts shrinking
 * after a random 5 to 10 seconds. Awake reads the TextMesh size and the GameSystem on the main
 * camera. SetKey must run before Start writes the prompt text. Update turns held time and elapsed
 * shrink time into a font size. Reaching size 400 scores a point and asks GameSystem for
 * replacements, while reaching 0 ends the game.
 */
using UnityEngine;
using System.Collections;

public class Entity : MonoBehaviour {
	
	private int initialFontSize;
	private float targetedFontSize;
	private int maxFontSize = 400;
	private KeyCode attachedKey;
	private float delayBeforeShrinking;
	private bool shrinking;
	public AudioClip shrinkSound;
	public AudioClip growSound;
	private GameSystem gamesystem;
	private float growthSpeed = 2;
	private float shrinkSpeed = 0.75f;
	private bool startGrowing;
	private bool isShrinking;
	private bool confirmedGrowing;
	private int backupSize;
	private float shrinkAccelerator;

	void Awake(){
		targetedFontSize = this.GetComponent<TextMesh>().fontSize;
		initialFontSize = this.GetComponent<TextMesh>().fontSize;
		backupSize =  this.GetComponent<TextMesh>().fontSize;
		gamesystem = Camera.main.GetComponent<GameSystem>();
		// The shrink acceleration is fixed from the difficulty at spawn time: at difficulty 2,
		// shrinkSpeed gains 0.3 every frame.
		shrinkAccelerator = gamesystem.difficulty+1;
		delayBeforeShrinking = Random.Range(5f, 10f);
		// Maps the spawn x range of -30.5 to 30.5 onto a stereo pan of -1 to 1.
		audio.pan = this.transform.position.x/ 30.5f;
	}
	
	void Start () {
		this.GetComponent<TextMesh>().text = "PRESS " + attachedKey.ToString();
		this.GetComponent<TextMesh>().color = new Color(0.52f,0.52f,0.26f,Mathf.Lerp(1,0, (targetedFontSize - initialFontSize) / maxFontSize ));
		StartCoroutine("ShrinkActivation");
	}
	
	IEnumerator ConfirmGrowth(){
		yield return new WaitForSeconds(0.25f);
		confirmedGrowing = true;
	}
	
	void Update () {
		isShrinking = false;
		if(Input.GetKeyDown(attachedKey)){
			backupSize = this.GetComponent<TextMesh>().fontSize;
			StartCoroutine("ConfirmGrowth");
		}else if(Input.GetKeyUp(attachedKey)){
			// A press released before ConfirmGrowth's 0.25 seconds undoes its growth by restoring
			// the size saved at key down, so short taps don't count.
			if(!confirmedGrowing){
				targetedFontSize = backupSize;
			}
			StopCoroutine("ConfirmGrowth");
			growthSpeed = 2;
			confirmedGrowing = false;
		}
		if(Input.GetKey(attachedKey)){
			// Growth speeds up every frame: holding for four frames adds 2 + 2.25 + 2.5 + 2.75 =
			// 9.5.
			targetedFontSize += growthSpeed;
			growthSpeed+=0.25f;
		}
		if(shrinking){
			targetedFontSize -= shrinkSpeed * Time.deltaTime;
			shrinkSpeed += 0.1f*shrinkAccelerator;
		}
		
		// && binds tighter than ||, so this shows shrinking whenever the shrink has started and
		// either outpaces growth or the key is up.
		if(shrinking && shrinkSpeed > growthSpeed || shrinking && !Input.GetKey(attachedKey)){
			isShrinking = true;
			this.audio.PlayOneShot(shrinkSound);
		}else if(Input.GetKey(attachedKey)){
			this.audio.PlayOneShot(growSound, 0.4f);
		}
		
		if(isShrinking){
			this.GetComponent<TextMesh>().color = new Color(1f,1f,1f,Mathf.Lerp(1,0, (targetedFontSize - initialFontSize) / maxFontSize ));
		}else{
			this.GetComponent<TextMesh>().color = new Color(0.52f,0.52f,0.26f,Mathf.Lerp(1,0, (targetedFontSize - initialFontSize) / maxFontSize ));
		}
		// Lerp clamps, so the size is the target rounded and held within 0 to 400; for example, a
		// target of 150.4 gives 150.
		this.GetComponent<TextMesh>().fontSize = Mathf.RoundToInt( Mathf.Lerp(0, maxFontSize, targetedFontSize / maxFontSize ));
		if(this.GetComponent<TextMesh>().fontSize >= maxFontSize){
			gamesystem.score ++;
			gamesystem.entityCount --;
			gamesystem.SpawnEntities();
			Destroy(this.gameObject);
		}else if(this.GetComponent<TextMesh>().fontSize <= 0){
			gamesystem.EndGame();
			Destroy(this.gameObject);
		}
	}
	
	IEnumerator ShrinkActivation(){
		yield return new WaitForSeconds(delayBeforeShrinking);
		shrinking = true;
	}
	
	public void SetKey(KeyCode k){
		attachedKey = k;
	}
	
}
