using UnityEngine;

/// <summary>
/// The scene as the engine loads it: the main camera with the game, the three prefabs, the score
/// text hidden at first, and one start prompt. Loading replaces the scene before it.
/// </summary>
public static class Scene {
	
	public static void Load(){
		foreach(GameObject old in Object.FindObjectsOfType<GameObject>()){
			Object.Destroy(old);
		}
		MonoBehaviour.RunFrame(0);
		AudioClip blank = new AudioClip();
		
		GameObject entity = Prefab(200);
		entity.tag = "ToDestroy";
		Entity e = entity.AddComponent<Entity>();
		e.shrinkSound = blank;
		e.growSound = blank;
		
		GameObject starting = Prefab(200);
		StartingEntity s = starting.AddComponent<StartingEntity>();
		s.shrinkSound = blank;
		s.growSound = blank;
		
		GameObject parasite = Prefab(40);
		parasite.AddComponent<Parasite>().parasiteSound = blank;
		
		GameObject score = new GameObject();
		score.AddComponent<GUIText>();
		score.SetActive(false);
		
		GameObject camera = new GameObject();
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		GameSystem game = camera.AddComponent<GameSystem>();
		game.entityPrefab = entity;
		game.parasitePrefab = parasite;
		game.startingPrefab = starting;
		game.scoreContainer = Object.Instantiate(score, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		game.blinkContainer = new GameObject();
		game.GameOverSound = blank;
		game.completeSounds = new AudioClip[] { blank };
		Object.Instantiate(camera, new Vector3(0, 0, 0), Quaternion.identity);
		
		Object.Instantiate(starting, new Vector3(0.5f, 0.5f, 50), Quaternion.identity);
	}
	
	static GameObject Prefab(int fontSize){
		GameObject prefab = new GameObject();
		prefab.AddComponent<TextMesh>().fontSize = fontSize;
		prefab.AddComponent<AudioSource>();
		return prefab;
	}
	
}
