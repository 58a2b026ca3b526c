using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The screen: reads typed commands, one a line, such as "Space 60" (keys held together for a
/// number of frames of 1/60 s) or "30" (frames to wait), and prints what is on screen after each.
/// </summary>
public static class Program {
	
	public static void Main(){
		Scene.Load();
		Print();
		string line;
		while((line = System.Console.ReadLine()) != null){
			int frames = 1;
			List<KeyCode> keys = new List<KeyCode>();
			foreach(string word in line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)){
				if(int.TryParse(word, out int count)){
					frames = count;
				}else if(System.Enum.TryParse(word, true, out KeyCode key)){
					keys.Add(key);
				}else{
					System.Console.WriteLine("Unknown key: " + word);
					frames = 0;
					break;
				}
			}
			for(int i = 0; i < frames; i++){
				MonoBehaviour.RunFrame(1 / 60f, keys.ToArray());
			}
			Print();
		}
	}
	
	static void Print(){
		foreach(TextMesh text in Object.FindObjectsOfType<TextMesh>()){
			System.Console.WriteLine(text.text + " (" + text.fontSize + ")");
		}
		foreach(GUIText score in Object.FindObjectsOfType<GUIText>()){
			System.Console.WriteLine(score.text);
		}
		System.Console.WriteLine("Camera at " + Camera.main.transform.position);
		System.Console.WriteLine();
	}
	
}
