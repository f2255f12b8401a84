using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps one static stack of back actions shared across scenes. The back key runs the top action.
/// </summary>
public class BackButton : MonoBehaviour 
{
	#region VARIABLE

	public UIButton uIButtonBack;
	public UIButton[] uIbuttonsStartScene;
	public string[] sceneNames;
	private static bool wasCalled = false;
	private const int menuScene = 1;
	private const bool logEvents = true;

	public delegate void Action();
	private static List<Action> onBackPressed = null;

	#endregion

	#region MANAGMANET

	void Awake()
	{
		// The menu scene resets the stack so that it holds only the quit action at the bottom.
		if(Application.loadedLevel == menuScene)
		{	// закрытие приложения без подтверждения при нажатии назад
			if(onBackPressed == null)
				onBackPressed = new List<Action>();
			else
				onBackPressed.Clear();
			AddAction(delegate() {
				Debug.Log("Action Quit");
				Application.Quit();
			});
		}
		if(uIButtonBack)
		{	// при инициализации привязывает к событию нажатия кнопки назад метод выполнения действия
			EventDelegate.Add(uIButtonBack.onClick, delegate(){ ExecuteBackAction();});
		}
		// Buttons pair with scene names by index, and only the shorter array's length is used.
		for(int i = 0; i < Mathf.Min(new int[]{uIbuttonsStartScene.Length, sceneNames.Length});i++)
		{	// при инициализации привязывает к событию запуска кнопок запуска другой сцены метод добавления действия и запуска сцены
			// A per-iteration copy, so each delegate captures its own index rather than the shared
			// loop variable.
			int j = i;
			if(uIbuttonsStartScene[j] != null & sceneNames[j] != string.Empty)
				EventDelegate.Add(uIbuttonsStartScene[j].onClick, delegate(){ StartScene(sceneNames[j]); });
		}
		// A back action that loaded this scene leaves wasCalled set; it clears 0.5 s after the load,
		// so a key still held as the scene opens runs no second action.
		Invoke("SetWasCalledFalse", 0.5f);
    }
		
	public static void AddAction(Action action)
	{	// добавляется действие для возврата
		try                                                                             {
			onBackPressed.Add(action);
			Debug.Log("Added, total actions: " + onBackPressed.Count);
		} catch(System.NullReferenceException) {
			Debug.LogWarning("Check back button script. Exception has occurred when trying to add action to list");
		}
	}
	
	public static void RemoveLastAction()
	{	// удаляется последнее действие, для возврата
		try
		{
			// With an empty stack, Count - 1 is -1 and RemoveAt throws
			// ArgumentOutOfRangeException, which is caught here.
			onBackPressed.RemoveAt(onBackPressed.Count - 1);
			Debug.Log("Removed, total actions: " + onBackPressed.Count);
		} catch (System.NullReferenceException) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Check back button script. Exception has occurred when trying to remove action from list");
		} catch (System.ArgumentOutOfRangeException) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Back button list argument becomes zero or less");
		}
	}

	public void ExecuteBackAction()
	{
		try
		{
			Debug.Log("Back pressed, action index = " + (onBackPressed.Count - 1));
			wasCalled = true;
			Action action = onBackPressed[onBackPressed.Count-1];
			action();
			// GetKey reports true on every frame the key is held, so wasCalled blocks repeats for
			// 0.5 s.
			Invoke("SetWasCalledFalse", 0.5f);
		} catch(System.NullReferenceException) {
			Debug.LogWarning("MAD TEMPLATE WARNING: Check back button script. Exception has occurred when trying to execute back action to list");
			// выходит из приложения
			Application.Quit();
		}
	}
	
	public static void StartScene(string scene_name)
	{
		int currentLevel = Application.loadedLevel;
		// Pushes an action that pops itself and reloads the scene being left, so back returns one
		// level.
		AddAction(delegate()
		          {
			RemoveLastAction();
			Application.LoadLevel(currentLevel);
		});
		Application.LoadLevel(scene_name);
	}
	
	void Update () 
	{	// проверяется нажатие кнопки назад на телефоне (не смартфоне (ha-ha)
		if(Input.GetKey(KeyCode.Escape) & wasCalled == false)
		{
			ExecuteBackAction();
		}
	}

	void SetWasCalledFalse()
	{
		wasCalled = false;
	}

	#endregion
}
