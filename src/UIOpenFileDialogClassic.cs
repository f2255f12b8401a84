using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class UIOpenFileDialogClassic : MonoBehaviour {

	public UIGrid ui_grid;
	public GameObject fileItem_prefab;
	public GameObject scroll_bar;

	public List<EventDelegate> onFileSelected = new List<EventDelegate>();

	public UIButton mCancel;
	public UIButton mBackgroud;

	[HideInInspector]
	public string filePath;

	public GameObject loadProgress_prefab;
	[HideInInspector]
	public UILoadingProgress progress_dialog;

	private UIScrollView scrollView;

	int relayoutStep = 0;
	// Set by the first OnCancel, so a second tap while the dialog closes picks no file twice
	// and pops no other screen's back action.
	bool closing = false;

	// Use this for initialization
	void Start () {
		scrollView = ui_grid.transform.parent.GetComponent<UIScrollView>();
		scroll_bar.GetComponent<UIWidget>().depth = 10;
		mBackgroud.GetComponent<UITexture>().SetAnchor(UIRoot.list[0].transform);

		if (mCancel != null) {
			EventDelegate.Add(mCancel.onClick, delegate() {
				OnCancel();
			});
		}
		EventDelegate.Add(mBackgroud.onClick, delegate() {
			OnCancel();
		});
		
		BackButton.AddAction (delegate() {
			OnCancel();
		});

		DirLoad(GetPath());
	}

	void Update() {
		if (relayoutStep == 1) relayoutStep += 1;
		else if (relayoutStep == 2) {
			ui_grid.Reposition();
			scrollView.ResetPosition();
			scrollView.UpdateScrollbars();
			relayoutStep = 0;
		}
	}

	public void Close () {
		OnCancel();
	}

	void OnCancel() {
		if (closing) return;
		closing = true;
		var tween = GetComponent<TweenScale>();
		var obj = this.gameObject;
		EventDelegate.Add(tween.onFinished, delegate() {
			Destroy(obj);
		});

		BackButton.RemoveLastAction();

		tween.PlayReverse();
	}

	void DirLoad(string scr_path){
		ClearScrollView();

		//back item
		string back = Path.GetDirectoryName(scr_path);
		if (back != scr_path && scr_path != GetPath())
		{
			Debug.Log("+++" + back);
			var back_folder = NGUITools.AddChild(ui_grid.gameObject, fileItem_prefab).GetComponent<UIButton>();
			back_folder.gameObject.name = back;
			back_folder.transform.GetChild(0).GetComponent<UILabel>().text = "...";
			back_folder.transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon-up";
			//set scrollView to DragScroller
			back_folder.GetComponent<UIDragScrollView>().scrollView = scrollView;
			EventDelegate.Add(back_folder.onClick, delegate() {
				DirLoad(back_folder.gameObject.name);
			});
		}

		try
		{
			//Directories
			string[] folders = Directory.GetDirectories(scr_path);
			if (folders.Length > 0)
			{
				for (int k = 0; k < folders.Length; k++)
				{
					if (!Path.GetFileName(folders[k]).StartsWith("."))
					{

						var folder = NGUITools.AddChild(ui_grid.gameObject, fileItem_prefab).GetComponent<UIButton>();
						folder.gameObject.name = folders[k];
						folder.transform.GetChild(0).GetComponent<UILabel>().text = Path.GetFileName(folders[k]);
						//set scrollView to DragScroller
						folder.GetComponent<UIDragScrollView>().scrollView = scrollView;
						EventDelegate.Add(folder.onClick, delegate() {
							DirLoad(folder.gameObject.name);
						});

					}
				}
			}

			//Files
			string[] files = Directory.GetFiles(scr_path);
			if (files.Length > 0)
			{
				for (var i = 0; i < files.Length; i++)
				{
					FileInfo fi = new FileInfo(files[i]);
					bool big_size = false;
					if ( fi.Length > 38000000 ) { big_size = true; }

					string ext = Path.GetExtension(files[i]).ToLower();
					if (ext == ".wav" || ext == ".mp3"){
						if(!big_size){
							var file = NGUITools.AddChild(ui_grid.gameObject, fileItem_prefab).GetComponent<UIButton>();
							file.gameObject.name = files[i];
							file.transform.GetChild(0).GetComponent<UILabel>().text = Path.GetFileName(files[i]);
							file.transform.GetChild(1).GetComponent<UISprite>().spriteName = "icon-file";
							//set scrollView to DragScroller
							file.GetComponent<UIDragScrollView>().scrollView = scrollView;
							EventDelegate.Add(file.onClick, delegate() {
								if (closing) return;
								filePath = file.gameObject.name;
								EventDelegate.Execute(onFileSelected);
								OnCancel();
							});
						}
					}
				}
			}


			relayoutStep = 1;
		}
		catch( System.UnauthorizedAccessException e) 
		{
			Debug.LogException(e);
			if (scr_path != GetPath()) DirLoad(GetPath());
		}
	}

	void ClearScrollView(){
		for (int ch = 0; ch < ui_grid.transform.childCount; ch++) {
			Object.Destroy (ui_grid.transform.GetChild (ch).gameObject);
		}
	}

	string GetPath(){
		string path = Application.persistentDataPath;
                
		#if (UNITY_ANDROID) && !UNITY_EDITOR
		path = GetRootFolder();
		Debug.Log(path);
			#else
		path = GetRootFolder();
        #endif

		return path;
	}

	string GetRootFolder(){
		string path = Application.persistentDataPath;
		while (Path.GetDirectoryName(path) != null) {
			path = Path.GetDirectoryName(path);
		}
		return path;
	}
}
