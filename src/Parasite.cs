/*
 * A floating distraction that shows a random sentence, pulses and spins, plays a looping panned
 * sound and removes itself after 3.5 to 7 seconds. Awake randomises its look and lifetime and
 * starts the self-destruct coroutine. When its time runs out, it lowers GameSystem's parasite
 * count and asks GameSystem to top up before it is destroyed, which holds the parasite population
 * at its target for the current difficulty.
 */
using UnityEngine;
using System.Collections;

public class Parasite : MonoBehaviour {
	
	private float lifeTime;
	private float minSize = 0.5f;
	private float maxSize = 2.5f;
	private float rotationSpeed = 1;
	private GameSystem gamesystem;
	public AudioClip parasiteSound;
	
	string[] stupidSentences = new string[] {
		"Do you like cheeseburger?",
		"Are we going out tonight?",
		"What is your greatest strength?",
		"Do you smell that?",
		"Enjoying the game?",
		"How's your family?",
		"Raspberry or Strawberry?",
		"Would you like to save polar bears?",
		"What is love?",
		"Which animal would you dream to be?",
		"Llamas are the best, aren't they?",
		"Pig Pag Pug, which's intrusive?",
		"Heads or Tails?",
		"Left or Right?",
		"Which game did you play recently?",
		"How can we save our planet?",
		"Machist, Feminist or Humanist?",
		"Are you listenning This music, really?",
		"Et si j'écrivais une phrase en français ?",
		"Vad är en författare ?",
		"Pidätkö hiihtää ?",
		"Are we going out tonight?",
		"What is your greatest strength?",
		"Do you smell that?",
		"Enjoying the game?",
		"How's your family?",
		"Raspberry or Strawberry?",
		"Would you like to save polar bears?",
		"What is love?",
		"Which animal would you dream to be?",
		"Llamas are the best, aren't they?",
		"Pig Pag Pug, which's intrusive?",
		"Heads or Tails?",
		"Left or Right?",
		"Where are we heading? I mean as a Civilisation",
		"Will games rule the world?",
		"Do you have any idea for a sentence?",
		"Did you read all those nonesense?",
		"Should I stay or should I go?",
		"Did you participate to this ludum dare?"
	};

	void Awake (){
		gamesystem = Camera.main.GetComponent<GameSystem>();
		// These overwrite the field defaults, so each parasite gets its own pulse range and spin.
		minSize = Random.Range(0.25f, 0.75f);
		maxSize = Random.Range(1f, 1.5f);
		rotationSpeed = Random.Range(0.25f, 0.5f);
		lifeTime = Random.Range(3.5f, 7);
		this.GetComponent<TextMesh>().text = stupidSentences[Random.Range(0, stupidSentences.Length)];
		StartCoroutine("Autodestruction");
		audio.clip = parasiteSound;
		audio.Play();
		audio.loop = true;
		audio.pan = this.transform.position.x/ 30.5f;
	}
	
	void Update () {
		// Scale pulses evenly on all axes, from minSize to minSize + maxSize, following Time.time.
		// With minSize 0.5 and maxSize 1.2, at 1.5 seconds PingPong returns 0.9, which gives a
		// scale of 1.4.
		transform.localScale = new Vector3(minSize + Mathf.PingPong(Time.time, maxSize), minSize + Mathf.PingPong(Time.time, maxSize), minSize + Mathf.PingPong(Time.time, maxSize));
		// Rotation is applied per frame, not per second, so the spin rate follows the frame rate.
		transform.Rotate(0, rotationSpeed, rotationSpeed*0.1f);
	}
	
	IEnumerator Autodestruction () {
		yield return new WaitForSeconds(lifeTime);
		// The count must drop before SpawnParasites, whose loop starts at parasiteCount, so that
		// this parasite gets replaced.
		gamesystem.parasiteCount --;
		gamesystem.SpawnParasites();
		Destroy(this.gameObject);
	}
	
}
