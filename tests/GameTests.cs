/*
 * Each test reloads the scene, then steps it with RunFrame at 1/60 s a frame and reads the live
 * TextMesh and GUIText components as the screen. Texts starting with "PRESS " count as prompts,
 * and every other text counts as a parasite; a prompt's key is whatever follows those six
 * characters. Hold and WaitForGameOver loop until the screen changes but stop at a frame cap, so a
 * stuck game fails its assertions instead of hanging. Score and difficulty come from the
 * GameSystem on the main camera.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays the example's scene through the host's frame call, reading the screen as a player would.
/// </summary>
public class GameTests {
	
	public GameTests(){
		Scene.Load();
	}
	
	static void Play(int frames, params KeyCode[] keys){
		for(int i = 0; i < frames; i++){
			MonoBehaviour.RunFrame(1 / 60f, keys);
		}
	}
	
	static TextMesh[] Texts(){
		return Object.FindObjectsOfType<TextMesh>();
	}
	
	static TextMesh[] Prompts(){
		return Texts().Where(t => t.text.StartsWith("PRESS ")).ToArray();
	}
	
	static TextMesh Parasite(){
		// Single throws unless exactly one non-prompt text is live, so this call also checks that
		// there is just one parasite.
		return Texts().Except(Prompts()).Single();
	}
	
	static KeyCode Key(TextMesh prompt){
		return System.Enum.Parse<KeyCode>(prompt.text.Substring(6));
	}
	
	// Holds the prompt's key until the prompt completes.
	static void Hold(TextMesh prompt){
		// Ends once the prompt's component is no longer live, or after 300 frames (5 s).
		for(int i = 0; Texts().Contains(prompt) && i < 300; i++){
			Play(1, Key(prompt));
		}
	}
	
	static string Score(){
		// Gives null while the score object is inactive, because FindObjectsOfType skips inactive
		// objects.
		return Object.FindObjectsOfType<GUIText>().SingleOrDefault()?.text;
	}
	
	static void WaitForGameOver(){
		// Gives up after 30 × 60 = 1800 frames, 30 s of game time.
		for(int i = 0; Score() == null && i < 30 * 60; i++){
			Play(1);
		}
	}
	
	static GameSystem Game(){
		return Camera.main.GetComponent<GameSystem>();
	}
	
	[Fact]
	public void StartPromptCompletesIntoTwoKeyPromptsAndAParasite(){
		TextMesh start = Prompts().Single();
		Assert.Equal("PRESS Space", start.text);
		Hold(start);
		Assert.Equal(1, Game().score);
		Assert.Equal(2, Prompts().Length);
		Assert.NotNull(Parasite());
	}
	
	[Fact]
	public void HeldKeyGrowsPromptFasterEachFrameUntilItScores(){
		Hold(Prompts().Single());
		// An idle frame releases the held key, so the next press starts fresh.
		Play(1);
		TextMesh prompt = Prompts()[0];
		int size = prompt.fontSize;
		Play(10, Key(prompt));
		int firstGain = prompt.fontSize - size;
		size = prompt.fontSize;
		Play(10, Key(prompt));
		Assert.True(prompt.fontSize - size > firstGain);
		// The score check below expects every prompt showing the same key to complete under this
		// one hold.
		int sameKey = Prompts().Count(t => t.text == prompt.text);
		Hold(prompt);
		Assert.Equal(1 + sameKey, Game().score);
		Assert.Equal(2, Prompts().Length);
	}
	
	[Fact]
	public void ScoreFiveRaisesDifficultyAndTopsUpPromptsAndParasites(){
		for(int i = 0; Game().score < 5 && i < 10; i++){
			Hold(Prompts()[0]);
		}
		Assert.Equal(1, Game().difficulty);
		Assert.Equal(3, Prompts().Length);
		// Parasites are topped up as the first one leaves, within 7 s.
		Play(7 * 60 + 10);
		Assert.Equal(3, Texts().Length - Prompts().Length);
	}
	
	[Fact]
	public void ParasitePulsesSpinsAndIsReplacedWhenItLeaves(){
		Hold(Prompts().Single());
		Play(1);
		TextMesh parasite = Parasite();
		Vector3 scale = parasite.transform.localScale;
		Quaternion rotation = parasite.transform.rotation;
		Play(10);
		Assert.NotEqual(scale, parasite.transform.localScale);
		Assert.NotEqual(rotation, parasite.transform.rotation);
		Play(7 * 60);
		Assert.NotSame(parasite, Parasite());
	}
	
	[Fact]
	public void PromptShrunkToZeroEndsTheGameAndTheNextPressStartsAnew(){
		Hold(Prompts().Single());
		WaitForGameOver();
		Assert.Equal("Score: 1", Score());
		TextMesh start = Prompts().Single();
		Assert.Equal("PRESS Space", start.text);
		Assert.NotNull(Parasite());
		Play(1, KeyCode.Space);
		Assert.Null(Score());
		Assert.Equal(0, Game().score);
		Hold(start);
		Assert.Equal(2, Prompts().Length);
	}
	
	[Fact]
	public void CompletionShakesTheCameraForAbout25Frames(){
		Vector3 origin = Camera.main.transform.position;
		Hold(Prompts().Single());
		Play(1);
		Assert.NotEqual(origin, Camera.main.transform.position);
		// 25 frames, about 0.42 s; the next 5 frames must leave the camera where it settled.
		Play(25);
		Vector3 settled = Camera.main.transform.position;
		Play(5);
		Assert.Equal(settled, Camera.main.transform.position);
	}
	
	[Fact]
	public void TapReleasedWithinAQuarterSecondIsUndone(){
		Hold(Prompts().Single());
		Play(1);
		TextMesh prompt = Prompts()[0];
		int size = prompt.fontSize;
		// 10 frames is 1/6 s, under a quarter second, so after the release the size must be back
		// to where it started.
		Play(10, Key(prompt));
		Play(1);
		Assert.Equal(size, prompt.fontSize);
		// 20 frames is 1/3 s, past a quarter second, so this growth stays.
		Play(20, Key(prompt));
		Play(1);
		Assert.True(prompt.fontSize > size);
	}
	
	[Fact]
	public void StartPromptShrinksOnlyFromASecondAfterItsFirstPressToGameOver(){
		TextMesh start = Prompts().Single();
		int size = start.fontSize;
		// 20 s idle first, to show the start prompt does not shrink before its first press.
		Play(20 * 60);
		Play(1, KeyCode.Space);
		// 50 frames is under a second after the press; 30 more make 80 frames, about 1.33 s.
		Play(50);
		Assert.Equal(size, start.fontSize);
		Assert.NotEqual(1f, start.color.r);
		Play(30);
		Assert.Equal(1f, start.color.r);
		WaitForGameOver();
		Assert.Equal("Score: 0", Score());
		Assert.NotSame(start, Prompts().Single());
	}
	
	[Fact]
	public void KeyPromptLeftAloneShrinksWhiteOnlyAfterFiveToTenSeconds(){
		Hold(Prompts().Single());
		TextMesh[] prompts = Prompts();
		int size = prompts[0].fontSize;
		// 299 frames is just under 5 s; the 361 that follow bring the total to 660 frames, 11 s,
		// past 10 s.
		Play(299);
		Assert.All(prompts, p => Assert.Equal(size, p.fontSize));
		Assert.All(prompts, p => Assert.NotEqual(1f, p.color.r));
		Play(361);
		Assert.All(prompts, p => Assert.True(p.fontSize < size));
		Assert.All(prompts, p => Assert.Equal(1f, p.color.r));
	}
	
}
