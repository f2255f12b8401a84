/*
 * Writes an AudioClip to disk as a 16-bit PCM WAV file and spreads the work over several frames
 * with a coroutine. Save either builds a timestamped name under a Music folder or takes a full
 * path, then starts SaveAudioFileRoutine. The routine writes a placeholder header, streams the
 * samples in blocks of bufferSize floats, then rewinds and rewrites the header with the real size.
 * Other code can poll progress, a static percentage, while the routine runs. SaveComplete hides
 * the "Saving" label at the end.
 */
using UnityEngine;
using System.Collections;
using System; 
using System.Text;
using System.IO;

public class SaveWav : MonoBehaviour 
{
	public static float progress = 0; 

	private const int headerSize = 44;
	private const int bufferSize = 2048;

	private int pintOutputRate;
	private FileStream fileStream;

    private string[] paths = { "/storage/extSdCard/", "/storage/sdcard0/", "/sdcard/" };
	
	public void Save(AudioClip clip) 
	{
		string filename = string.Empty;
		
		try
		{    
			if (!filename.ToLower().EndsWith(".wav")) 
			{ 
				// filename starts empty, so this branch always runs and gives a name of the form
				// rec_MM-dd-yy_HH-mm-ss.wav.
				filename += DateTime.Now.ToString("rec_MM-dd-yy_HH-mm-ss") + ".wav"; 
			}
			
			string path = CombinePath(filename);
			StartCoroutine(SaveAudioFileRoutine(clip, path));
		}
		catch {}
	}
	
	public void Save(AudioClip clip, string path) 
	{	
		try
		{ 
			StartCoroutine(SaveAudioFileRoutine(clip, path));
		}
		catch {} 
	}
	
	string CombinePath(string path)
	{
        path = Path.Combine(GetPathToMusicFolder(), path);

		Debug.Log("Path = " + path + " - " + Directory.Exists(path) + " " + Application.persistentDataPath);
		return path;
	}

    private string GetAndroidMemoryCardPath()
    {
        if (Directory.Exists("/storage/extSdCard/")) return "/storage/extSdCard/";
        else if (Directory.Exists("/storage/sdcard0/")) return "/storage/sdcard0/";
        else if (Directory.Exists("/sdcard/")) return "/sdcard/";
        else return string.Empty;
    }

    /// <summary>
    /// Starts from persistentDataPath and replaces it for each Music folder that exists, so the
    /// last existing entry in paths wins. For example, "/sdcard/Music" is chosen over
    /// "/storage/sdcard0/Music".
    /// </summary>
    private string GetPathToMusicFolder()
    {
        string path = Application.persistentDataPath;

        for (int i = 0; i < paths.Length; ++i)
        {
            string dir = Path.Combine(paths[i], "Music");

            if (Directory.Exists(dir))
                path = dir;
        }

        Debug.Log("Path = " + path);

        return path;
    }

	IEnumerator SaveAudioFileRoutine(AudioClip clip, string path)
	{ 
		pintOutputRate = clip.frequency;

		
		try 
		{ 
			fileStream = new FileStream(path, FileMode.Create);
			WriteHeader(0);
		}
		catch (IOException e)
		{ 
			Debug.LogException(e);
			yield break;
		}
		int position = 0;

		// This counts interleaved floats, not frames. GetData takes a frame offset, which is why
		// the call divides position by clip.channels.
		int total = clip.samples * clip.channels; 
        while (position < total)
        {
            float[] buffer;
            // The last block is cut to the floats that remain, so a total of 5000 gives blocks of
            // 2048, 2048 and 904.
            if (position > total - bufferSize)
            {
                buffer = new float[total - position];
            }
            else
            {
                buffer = new float[bufferSize];
            }

            clip.GetData(buffer, position / clip.channels); 
			ConvertAndWrite(buffer); 
			position += bufferSize;

            // Yields only when position reaches a multiple of 2% of total. For example, with a
            // total of 204800, position 4096 is 20 per mille, so progress becomes 100 × (40960 +
            // 4096) / 204800 = 22.
            if ((int)(1000.0f * position / total) % 20 == 0)
            {
                progress = Mathf.Clamp(100f * (40960 + position) / total, 0, 100);
				yield return null;
			}
		}  
		long filesize = fileStream.Length;
		fileStream.Position = 0;
		WriteHeader(filesize);
		if (fileStream != null) fileStream.Close(); 
        SaveComplete(path);
	}
	
	public void SaveComplete(string path)
	{	
        GameObject.Find("Saving").GetComponent<UILabel>().alpha = 0f;
	}

	private void ConvertAndWrite(float[] dataSource)
	{
		short[] intData = new short[dataSource.Length * 2];
		byte[] bytesData = new byte[dataSource.Length * 2];
		int rescaleFactor = 32767; //to convert float to Int16

		for (int i = 0; i < dataSource.Length; i++)
		{
			// Scales −1..1 to −32767..32767 and keeps two bytes per sample in BitConverter's byte
			// order, so 0.5 becomes 16383.
			intData[i] = (short)(dataSource[i] * rescaleFactor);
			byte[] byteArr = BitConverter.GetBytes(intData[i]);
			byteArr.CopyTo(bytesData, i * 2);
		}
		fileStream.Write(bytesData, 0, bytesData.Length);
	}

    /// <summary>
    /// Counts sample data only, at two bytes per float, and leaves out the 44-byte header. For
    /// example, 44100 stereo frames give 176400 bytes, about 0.17 MB.
    /// </summary>
    public float GetEstimatedWavSizeMB(AudioClip clip)
    {
        return clip.samples * clip.channels * 2 / 1024f / 1024f;
    }
	
	/// <summary>
	/// Always declares 2 channels of 16 bits with 4-byte blocks, and uses clip.frequency as the
	/// rate. With length 0, the two size fields hold −8 and −44 until the final rewrite.
	/// </summary>
	private void WriteHeader(long length = 0)
	{
		fileStream.Seek(0, SeekOrigin.Begin); 
        
        Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
		fileStream.Write(riff, 0, 4);
		
		Byte[] chunkSize = BitConverter.GetBytes(length - 8);
		fileStream.Write(chunkSize, 0, 4);
		
		Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
		fileStream.Write(wave, 0, 4);
		
		Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
		fileStream.Write(fmt, 0, 4);
		
		Byte[] subChunk1 = BitConverter.GetBytes(16);
		fileStream.Write(subChunk1, 0, 4);
		
		UInt16 one = 1; 
		UInt16 bitsPerSample = 16;
		UInt16 channels = 2;
		UInt16 blockAlign = 4;
		
		Byte[] audioFormat = BitConverter.GetBytes(one);
		fileStream.Write(audioFormat, 0, 2);
		
		Byte[] numChannels = BitConverter.GetBytes(channels);
		fileStream.Write(numChannels, 0, 2);
		
		Byte[] sampleRate = BitConverter.GetBytes(pintOutputRate);
		fileStream.Write(sampleRate, 0, 4);
		
		Byte[] byteRate = BitConverter.GetBytes(pintOutputRate * blockAlign);
		fileStream.Write(byteRate, 0, 4);
		
        Byte[] blockAl = BitConverter.GetBytes(blockAlign);
        fileStream.Write(blockAl, 0, 2);
		
        Byte[] bs = BitConverter.GetBytes(bitsPerSample);
        fileStream.Write(bs, 0, 2);
		
        Byte[] data = System.Text.Encoding.UTF8.GetBytes("data");
        fileStream.Write(data, 0, 4);
		
		Byte[] subChunk2 = BitConverter.GetBytes(length - headerSize);
		fileStream.Write(subChunk2, 0, 4);
	}
}
