/*
 * Runs an in-app file browser that lists subfolders and playable audio files as buttons in a
 * scrolling NGUI grid, starting at the topmost folder above Application.dataPath. DirLoad rebuilds
 * the grid for one folder. Each button's click either calls DirLoad again or loads the chosen file
 * through LoadAudioFileCoroutine, which gives the clip to the Sound object's AudioSource and then
 * closes the dialog. After each rebuild, Update refreshes the layout with a delay, driven by
 * relayoutStep. OnCancel plays the scale tween backward and destroys the dialog when the tween
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class UIOpenFileDialog : MonoBehaviour
{
    /// <summary>
    /// Every entry button is added under this grid, and the grid's parent holds the scroll view.
    /// </summary>
    public UIGrid
                ui_grid;
    public GameObject
                fileItem_prefab;
    public GameObject
                scroll_bar;
    public UIButton
                mCancel;
    public UIButton
                mBackgroud;
    private AudioClip
                NewClip;

    /// <summary>
    /// Full path of the last clicked file, read back from that button's GameObject name.
    /// </summary>
    [HideInInspector]
    public string
                filePath;

    public GameObject
                loadProgress_prefab;

    [HideInInspector]
    public UILoadingProgress
                progress_dialog;

    UIScrollView
                scrollView;

    /// <summary>
    /// 0 means idle. DirLoad sets 1, the next Update sets 2, and the Update after that relayouts
    /// and returns to 0. This waits until the children that ClearScrollView destroyed are really
    /// gone, since Destroy takes effect only at frame end.
    /// </summary>
    int
                relayoutStep;

    /// <summary>
    /// Set by the first OnCancel, so later calls (a second tap, a load that ends while closing)
    /// pop no other screen's back action.
    /// </summary>
    bool
                closing;

    void 
                Start()
    {
        // Each entry's UIDragScrollView points at this scroll view, so dragging a button scrolls
        // the list.
        scrollView = ui_grid.transform.parent.GetComponent<UIScrollView>();
        scroll_bar.GetComponent<UIWidget>().depth = 10;

        // Anchors the background texture to the first UIRoot's transform.
        mBackgroud.GetComponent<UITexture>().SetAnchor(UIRoot.list[0].transform);
        // The cancel button is optional; a background tap and the back action close the dialog the
        // same way.
        if (mCancel != null)
            EventDelegate.Add(mCancel.onClick, () =>
            {
                OnCancel();
            });

        EventDelegate.Add(mBackgroud.onClick, () =>
        {
            OnCancel();
        });

        // Pushes a close action that OnCancel pops with RemoveLastAction, so the push and the pop
        // must stay paired.
        BackButton.AddAction(() =>
        {
            OnCancel();
        });

        DirLoad(SearchRootPath());
    }

    void
                Update()
    {
        // At step 1 the counter only advances, so at least one full frame passes before the
        // relayout.
        if (relayoutStep == 1)
            relayoutStep++;
        else
        {
            if (relayoutStep == 2)
            {
                ui_grid.Reposition();
                scrollView.ResetPosition();
                scrollView.UpdateScrollbars();
                relayoutStep = 0;
            }
        }
    }

    public void
                Close()
    {
        OnCancel();
    }

    private void
                OnCancel()
    {
        if (closing)
            return;
        closing = true;
        // Destroy is hooked to the tween's end, so the dialog stays alive while it scales back
        // out.
        TweenScale tween = GetComponent<TweenScale>();
        GameObject tweenerObj = this.gameObject;
        EventDelegate.Add(tween.onFinished, () =>
        {
            GameObject.Destroy(tweenerObj);
        });
        
        BackButton.RemoveLastAction();
        PlayerPrefs.SetInt("open", 0);

        
        tween.PlayReverse();
        // Hides the child-5 loading panel that a file click makes visible.
        transform.GetChild(5).GetComponent<UIPanel>().alpha = 0;
    }
    
    /// <summary>
    /// Replaces the grid with one folder's entries. Outside the search root, a "..." button leads
    /// to the parent folder. Next come subfolders whose names don't start with a dot. Last come
    /// .wav files and, off macOS, .mp3 files of at most 38,000,000 bytes. Each button keeps its
    /// full path as its GameObject name.
    /// </summary>
    private void
                DirLoad(string scr_path)
    {
        ClearScrollView();
        
        string up_folder = UpFolder(scr_path);
        // UpFolder returns its input when there is no parent, so the root gets no "..." entry.
        if (up_folder != scr_path && scr_path != SearchRootPath())
        {
            Debug.Log(up_folder);
            UIButton root_folder = NGUITools.AddChild(ui_grid.gameObject, fileItem_prefab).GetComponent<UIButton>();																					//добавить кнопку
            root_folder.gameObject.name = up_folder;																								//дать имя 
            root_folder.transform.GetChild(0).GetComponent<UILabel>().text = "...";
            root_folder.transform.GetChild(1).GetComponent<UISprite>().spriteName = "Back@4x 1";

            root_folder.GetComponent<UIDragScrollView>().scrollView = scrollView;
            EventDelegate.Add(root_folder.onClick, () =>
            {
                DirLoad(root_folder.gameObject.name);
            });
        }
        
        try
        {      
            string[] directories = Directory.GetDirectories(scr_path);
            if (directories.Length > 0)
                for (int i = 0; i < directories.Length; i++)
                {
                    // FolderName gives the last segment, so a folder such as ".git" is skipped.
                    if (!FolderName(directories[i]).StartsWith("."))
                    {
                        UIButton folder = NGUITools.AddChild(ui_grid.gameObject, fileItem_prefab).GetComponent<UIButton>();																					//добавить кнопку
                        folder.gameObject.name = directories[i];																								//дать имя 
                        folder.transform.GetChild(0).GetComponent<UILabel>().text = FolderName(directories[i], true);
                        
                        folder.GetComponent<UIDragScrollView>().scrollView = scrollView;
                        // folder is declared inside the loop body, so each lambda captures its own
                        // button.
                        EventDelegate.Add(folder.onClick, () =>
                        {
                            DirLoad(folder.gameObject.name);
                        });
                    }
                }
            
            string[] file_path = Directory.GetFiles(scr_path);
            if (file_path.Length > 0)
                for (int i = 0; i < file_path.Length; i++)
                {
                    
                    // FileInfo.Length is in bytes; larger files get no button at all.
                    FileInfo new_file = new FileInfo(file_path[i]);
                    bool forbidden = false;
                    if (new_file.Length > 38000000)
                    {
                        forbidden = true;
                    }
                    // Takes the last three characters, so "song.MP3" gives "mp3" and "x.flac"
                    // gives "lac", which is skipped.
                    string path_last = GetPostfixByPath(file_path[i]).ToLower();
                    // mp3 is listed except in the macOS editor and player; wav is listed on every
                    // platform.
                    if ((path_last == "mp3" && Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.OSXPlayer) || path_last == "wav")
                    {
                        if (!forbidden)
                        {
                            UIButton file = NGUITools.AddChild(ui_grid.gameObject, fileItem_prefab).GetComponent<UIButton>();																					//добавить кнопку
                            file.gameObject.name = file_path[i];																								//дать имя 
                            file.transform.GetChild(0).GetComponent<UILabel>().text = FolderName(file_path[i], false);												//дать имя файла
                            file.transform.GetChild(1).GetComponent<UISprite>().spriteName = "Music@4x";
                            
                            file.GetComponent<UIDragScrollView>().scrollView = scrollView;
                            EventDelegate.Add(file.onClick, () =>
                            {
                                // Shows the loading panel before loading; the coroutine hides it
                                // on failure and closes the dialog on success.
                                filePath = file.gameObject.name;
                                transform.GetChild(5).GetComponent<UIPanel>().alpha = 1;
                                LoadAudioFile(filePath);
                                
                            });
                        }
                    }
                }
    
            // Set only after a successful listing; on access denied, the recursive call sets it
            // instead.
            relayoutStep = 1;
        }
        catch (System.UnauthorizedAccessException ex)
        {
            Debug.LogException(ex);
            // On access denied, retries one level up while there is a level above.
            if (UpFolder(scr_path) != scr_path)
                DirLoad(UpFolder(scr_path));
        }
    }
    
    /// <summary>
    /// Returns str_input up to and including its last separator, ignoring a separator in the final
    /// position. E.g. "/a/b" and "/a/b/" both give "/a/", and "/a/" gives "/". When no separator
    /// comes before the last character, next stays at 1 and the input is returned unchanged;
    /// callers use this as the signal to stop climbing.
    /// </summary>
    private string 
                UpFolder(string str_input)
    {
        string
                    result = string.Empty;
        string
                    current = string.Empty;
        int
                    next = 1;
        
        // Stops one character short, so a trailing separator doesn't count as a split point.
        for (int i = 0; i < str_input.Length - 1; i++)
        {
            current += str_input[i];
            if (str_input[i] == '/' || str_input[i] == '\\')
            {
                next--;
                result += current;
                current = string.Empty;
            }
        }
        if (next > 0)
        {
            return str_input;
        }
        return result;
    }
    
    private void 
                ClearScrollView()
    {
        // Destroy is deferred, so childCount and the indices stay the same during this loop and
        // every child is reached.
        for (int i = 0; i < ui_grid.transform.childCount; i++)
        {
            GameObject.Destroy(ui_grid.transform.GetChild(i).gameObject);
        }
    }
    
    /// <summary>
    /// Climbs from Application.dataPath until UpFolder stops changing the path, e.g. "/a/b/Data" to
    /// "/a/b/", then "/a/", then "/".
    /// </summary>
    private string 
                SearchRootPath()
    {
        string
                    temp = Application.dataPath;
        while (temp != UpFolder(temp))
        {
            try
            {
                temp = UpFolder(temp);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Debug.LogException(ex);
                break;
            }
        }
        return temp;
    }
    
    /// <summary>
    /// Runs the load on this component, so the coroutine ends if the dialog is destroyed first.
    /// </summary>
    public void
                LoadAudioFile(string path)
    {
        StartCoroutine(LoadAudioFileCoroutine(path));
    }
    
    /// <summary>
    /// Picks an AudioType from the extension and tries three file URL forms in turn until one
    /// returns no error. It then waits for completion, gives the clip to the Sound object's
    /// AudioSource, and closes the dialog; if every try fails it hides the loading panel.
    /// </summary>
    private IEnumerator
                LoadAudioFileCoroutine(string path)
    {
        
        
        AudioType type;
        // Takes the text after the last dot, in lower case, so a path with no dot yields the whole
        // path and falls to UNKNOWN.
        string format = path.Substring(path.LastIndexOf(".") + 1).ToLower();
        // E.g. "/music/Track.WAV" gives "wav" and AudioType.WAV; any other extension gives
        // UNKNOWN.
        switch (format)
        {
            case "mp3":
                type = AudioType.MPEG;
                break;
            case "wav":
                type = AudioType.WAV;
                break;
            default:
                type = AudioType.UNKNOWN;
                break;
        }
        
        WWW www = new WWW("file: //" + path);
        // Yielding a WWW resumes once the request finishes, so error is set by the next line.
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
            www = new WWW("file://" + path);
            yield return www;
            if (www.error != null)
            {
                Debug.Log(www.error);
                www = new WWW("file:///" + path);
                yield return www;
                if (www.error != null)
                {
                    Debug.Log(www.error);
                }
            }
            
        }
        
        
        // www holds the last attempt made, so this tests whether any of the three succeeded.
        if (www.error == null)
        {
            // The two false arguments ask for a non-3D clip that is not streamed.
            NewClip = www.GetAudioClip(false, false, type);
            // Waits frame by frame until progress reaches 1; after the earlier yield this usually
            // passes at once.
            while (www.progress < 1)
                yield return new WaitForEndOfFrame();
            
            if (www.progress == 1)
            {
                GameObject.Find("Sound").GetComponent<AudioSource>().clip = NewClip;
                Debug.Log(www.audioClip.name);
                // If the user already cancelled, the closing flag makes this call return at once.
                OnCancel();
            }
        }
        else
        {
            Debug.Log(www.error);
            // The loading overlay shown by the file's click is hidden again, so another file can be picked.
            transform.GetChild(5).GetComponent<UIPanel>().alpha = 0;
        }
        // Runs on both paths, unloading assets that nothing references any more.
        Resources.UnloadUnusedAssets();
    }
    
    
    /// <summary>
    /// Returns the text after the last / or \, e.g. "/a/b/song.wav" gives "song.wav"; a path ending
    /// in a separator gives an empty string.
    /// </summary>
    private string 
                FolderName(string Path, bool isFolder = true)
    {
        string res_name = string.Empty;
        
        for (int i = 0; i < Path.Length; i++)
        {
            res_name += Path[i];
            if (Path[i] == '/' || Path[i] == '\\')
            {
                res_name = string.Empty;
            }
        }
        return res_name;
    }
    
    
    /// <summary>
    /// Returns the last three characters as they are, e.g. "track.wav" gives "wav".
    /// </summary>
    private string GetPostfixByPath(string path)
    {
        string
            res = string.Empty;
        
        for (int i = path.Length - 3; i < path.Length; i++)
        {
            res += path[i];
        }
        
        return res;
    }
    
    
}
