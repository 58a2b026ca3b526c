/*
 * The Space prompt that starts a round, working like Entity but with a fixed key and fixed timing.
 * Its first press resets GameSystem's score and difficulty and arms shrinking after one second.
 * Growing it to 400 gives the first point and spawns the round's prompts. Letting it reach 0 calls
 * EndGame, which puts up a fresh one.
 */
using UnityEngine;
using System.Collections;

public class StartingEntity : MonoBehaviour {
	
	private int initialFontSize;
	private float targetedFontSize;
	private int maxFontSize = 400;
	private KeyCode attachedKey;
	private float delayBeforeShrinking;
	private bool shrinking;
	public AudioClip shrinkSound;
	public AudioClip growSound;
	private float growthSpeed = 2;
	private float shrinkSpeed = 0.75f;
	private bool startGrowing;
	private bool isShrinking;
	private bool confirmedGrowing;
	private int backupSize;
	private GameSystem gamesystem;
	private bool firstPress = true;

	void Awake(){
		targetedFontSize = this.GetComponent<TextMesh>().fontSize;
		initialFontSize = this.GetComponent<TextMesh>().fontSize;
		backupSize =  this.GetComponent<TextMesh>().fontSize;
		gamesystem = Camera.main.GetComponent<GameSystem>();
		// Shrinking begins one second after the first press, not after spawning, so the prompt can
		// wait until the player is ready.
		delayBeforeShrinking = 1;
		attachedKey = KeyCode.Space;
		this.GetComponent<TextMesh>().text = "PRESS " + attachedKey.ToString();
		
		audio.pan = this.transform.position.x/ 30.5f;
		
		this.GetComponent<TextMesh>().color = new Color(0.52f,0.52f,0.26f,Mathf.Lerp(1,0, (targetedFontSize - initialFontSize) / maxFontSize ));
	}
	
	IEnumerator ConfirmGrowth(){
		yield return new WaitForSeconds(0.25f);
		confirmedGrowing = true;
	}
	
	void Update () {
		isShrinking = false;
		if(Input.GetKeyDown(attachedKey)){
			// firstPress makes ResetGame and the shrink timer run only once, even when Space is
			// pressed again.
			if(firstPress){
				firstPress = false;
					gamesystem.ResetGame();
					StartCoroutine("ShrinkActivation");
			}
			backupSize = this.GetComponent<TextMesh>().fontSize;
			StartCoroutine("ConfirmGrowth");
		}else if(Input.GetKeyUp(attachedKey)){
			if(!confirmedGrowing){
				targetedFontSize = backupSize;
			}
			StopCoroutine("ConfirmGrowth");
			growthSpeed = 2;
			confirmedGrowing = false;
		}
		if(Input.GetKey(attachedKey)){
			targetedFontSize += growthSpeed;
			growthSpeed+=0.25f;
		}
		if(shrinking){
			targetedFontSize -= shrinkSpeed * Time.deltaTime;
			// Unlike in Entity, the acceleration here ignores difficulty and stays at 0.1 per
			// frame.
			shrinkSpeed += 0.1f;
		}
		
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
		this.GetComponent<TextMesh>().fontSize = Mathf.RoundToInt( Mathf.Lerp(0, maxFontSize, targetedFontSize / maxFontSize ));
		if(this.GetComponent<TextMesh>().fontSize >= maxFontSize){
			// There is no entityCount decrement here because this prompt is never counted, so
			// SpawnEntities fills up to 2 + difficulty; for example, it adds two prompts at
			// difficulty 0 when none are present.
			gamesystem.score ++;
			gamesystem.SpawnEntities();
			Destroy(this.gameObject);
		}else if(this.GetComponent<TextMesh>().fontSize <= 0){
			// Destroy only takes effect at the end of the frame, so EndGame still runs in full
			// after this call.
			Destroy(this.gameObject);
			gamesystem.EndGame();
		}
	}
	
	IEnumerator ShrinkActivation(){
		yield return new WaitForSeconds(delayBeforeShrinking);
		shrinking = true;
	}
	
}
