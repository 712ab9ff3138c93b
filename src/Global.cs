/*
 * Static helpers shared across the game: clearing children, colours and random numbers,
 * world-to-UI conversion, screenshots, and loading or saving assets and text. Asset paths switch
 * on ClientSystem.Platform(): 3 uses dataPath/StreamingAssets, 2 uses streamingAssetsPath, and any
 * other value uses dataPath/Raw, each followed by the GC.Config.streamingAssetsVersion folder. On
 * platform 2 the text readers poll a WWW request instead of using FileStream. LoadTxt supplies
 * CountryJSON and NicknameCreater, and the persistent text pair backs GC_SaveManager.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using GC_Utility;
using System;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Global : MonoBehaviour {

    /// <summary>
    /// 删除节点下所有子节点
    /// </summary>
    public static void DelAllChild(Transform p)
    {
        // Destroy is deferred until later in the frame, so childCount and the indices stay stable
        // during the loop; SetActive(false) hides each child at once.
        for (int i = 0; i < p.childCount; i++)
        {
            p.GetChild(i).gameObject.SetActive(false);
            Destroy(p.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 速度变换
    /// </summary>
    public static float Lerp(float a, float to, float speed)
    {
        // One easing step: a 0, to 10 and speed 0.1 give 1, and repeated calls approach to without
        // reaching it while speed is below 1.
        return a + (to -a) * speed;
    }

    /// <summary>
    /// FF1ED7 -> Color
    /// </summary>
    public static Color String2Color(string colorStr)
    {
        var str = colorStr;
        // Any string longer than six characters drops its first character, so "#FF1ED7" becomes
        // "FF1ED7"; the result is always opaque.
        if(colorStr.Length > 6) {
            str = colorStr.Remove(0,1);
        }
        // Each two-character pair is parsed as hex and divided by 255: FF gives 1, 1E gives 30/255
        // ≈ 0.118, and D7 gives 215/255 ≈ 0.843.
        var r = int.Parse(str.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        var g = int.Parse(str.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        var b = int.Parse(str.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        return new Color (r/255f, g/255f, b/255f, 1);
    }

    /// <summary>
	/// 得到随机颜色
	/// </summary>
	public static Color GetRndColor(float d = 1f)
	{
        // The *255 and /255 cancel, so each channel is Random.value scaled by d; with d 0.5 every
        // channel stays at or below 0.5.
        return new Color
        {
            r = Random.value * 255 * d / 255,
            g = Random.value * 255 * d / 255,
            b = Random.value * 255 * d / 255
        };
	}

    /// <summary>
    /// 当前时间的秒数
    /// </summary>
    /// <returns></returns>
    public static long NowSecond()
    {
        // Uses local time, not UTC.
        long nowTicks = System.DateTime.Now.Ticks;
        // Subtracting the epoch's ticks and dividing by TicksPerSecond gives whole seconds since
        // the epoch, with any remainder truncated.
        System.DateTime dateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
        long epochTicks = dateTime.Ticks;
        return (nowTicks - epochTicks) / TimeSpan.TicksPerSecond;
    }

    /// <summary>
    /// 得到随机数 level 1 ~ 3
    /// </summary>
    public static int GetRndInt(int min = 0, int max = 100, int lv = 1)
    {
        // Each level multiplies by one more Random.value, which pulls results toward min: with min
        // 0 and max 100 the mean is about 50 at lv 1 and 25 at lv 2. When max is below min, the
        // result is clamped to min.
        float v = max - min;
        for (int j = 0; j < lv; j++)
        {
            v *= Random.value;
        }
        if (v < 0)
        {
            v = 0;
        }
        return (int)(v) + min;
    }

    /// <summary>
    /// 获得 minValue - maxValue 范围内的随机一个数
    /// lv  浮点数等级
    /// </summary>
    public static float GetRndFloat(float min = 0, float max = 1f, float lv = 1)
    {
        float v = max - min;
        // The integer part of lv gives full multiplications and the fraction blends in one more.
        // With range 10, lv 1.5 and draws 0.8 then 0.4, the steps are 10*0.8 = 8, then 8*0.5 +
        // 0.4*0.5*8 = 5.6, then min is added.
        int levelInt = (int)lv;
        float levelFloat = lv - (int)lv;
        for (int j = 0; j < levelInt; j++)
        {
            v *= Random.value;
        }
        if (levelFloat > 0)
        {
            v = v * (1 - levelFloat) + Random.value * levelFloat * v;
        }
        v += min;
        return v;
    }

    /// <summary>
    /// 世界坐标转换到UI层坐标
    /// </summary>
    public static Vector2 World2UIPoint(Transform t, Canvas _canvas, Camera _cam, bool isInt = false)
    {
        Vector2 scenePos;
        // _cam projects the world position to screen pixels, which are then converted into the
        // canvas RectTransform's local space using the canvas's own worldCamera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            _canvas.transform as RectTransform,
            _cam.WorldToScreenPoint(t.transform.position),
            _canvas.worldCamera, out scenePos
        );
        if (isInt) {
            scenePos.x = (int)scenePos.x;
            scenePos.y = (int)scenePos.y;
        }
        return scenePos;
    }

    /// <summary>
    /// 截取摄像机内储存的图片
    /// </summary>
    public static IEnumerator CaptureCamera(Camera camera, Rect rect, System.Action<Texture2D> callBack)
    {
        // 等待渲染线程结束
        yield return new WaitForEndOfFrame();

        // 初始化RenderTexture，并将相机的targetTextrue设置为该RenderTexture
        RenderTexture renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 24);
        // Runs as a coroutine after end of frame. The callback gets the texture before the camera
        // is restored.
        Rect oriRect = camera.rect;
        bool isAct = camera.gameObject.activeSelf;
        // The camera is activated and given the full viewport so the whole render texture is
        // drawn; its original rect and active state are restored at the end.
        camera.gameObject.SetActive(true);
        camera.rect = new Rect(0, 0, 1, 1);
        camera.targetTexture = renderTexture;
        // 渲染相机
        camera.Render();
        RenderTexture.active = renderTexture;

        // 初始化Texture2D，读取RenderTexture上的像素信息存储到Texture2D上
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels copies from RenderTexture.active, which is why the render texture is made
        // active just above; rect is measured in that texture's pixels.
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();

        // 释放相机，销毁渲染贴图
        callBack.Invoke(texture);

        camera.rect = oriRect;
        camera.gameObject.SetActive(isAct);
        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);
    }

    /// <summary>
    /// 截图某个区域
    /// </summary>
    public static Texture2D CaptureScreenshot(Rect rect, string name = "")
    {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        string path = Application.persistentDataPath + "/Screenshot/";
        // On platform 3 the file is saved under dataPath instead of persistentDataPath.
        if (ClientSystem.Platform() == 3) path = Application.dataPath + "/Screenshot/";
        if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        // The default name is the millisecond part of the current time, a number from 0 to 999.
        if (name == "") name = System.DateTime.Now.Millisecond.ToString();
        byte[] bytes = screenShot.EncodeToPNG();
        File.WriteAllBytes(path + "Screenshot_" + name + ".png", bytes);
        return screenShot;
    }

    /// <summary>
    /// 读取资源文件，生成一个GameObject实例
    /// </summary>
    public static GameObject G(string path)
	{
        Object prefab = Resources.Load(path);
        GameObject result = null;
        // Returns null when Resources.Load finds nothing at path.
        if (prefab != null) result = (GameObject)Instantiate(prefab);
		return result;
	}

    /// <summary>
    /// 读取生成预制件
    /// </summary>
    public static GameObject GP(string name)
    {
        Object prefab = Resources.Load("Prefab/" + name);
        GameObject result = (GameObject)Instantiate(prefab);
        return result;
    }

    /// <summary>
    /// 取得streamingAssets路径
    /// </summary>
    public static string GetClientAssetPath(string p)
    {
        // With version 0.0.1 and p "Country.json" the default is dataPath/Raw/0.0.1/Country.json;
        // platforms 3 and 2 replace the root.
        string path = Application.dataPath + "/Raw/" + GC.Config.streamingAssetsVersion + "/" + p;
        if (ClientSystem.Platform() == 3) path = Application.dataPath + "/StreamingAssets/" + GC.Config.streamingAssetsVersion + "/" + p;
        else if (ClientSystem.Platform() == 2) path = Application.streamingAssetsPath + "/" + GC.Config.streamingAssetsVersion + "/" + p;
        return path;
    }

    /// <summary>
    /// 取得streamingAssets语言资源包路径
    /// </summary>
    public static string GetLocalizationAssetPath(string p)
    {
        //StreamingAssets/0.0.1/Localization/en/TextList.txt
        string path = Application.dataPath + "/Raw/" + GC.Config.streamingAssetsVersion + "/Localization/" + GC.Localization.Language.ActivLanguageTag + "/" + p;
        // Uses the same platform switch as GetClientAssetPath, with Localization/ and the active
        // language tag placed between the version folder and p.
        if (ClientSystem.Platform() == 3) path = Application.dataPath + "/StreamingAssets/" + GC.Config.streamingAssetsVersion + "/Localization/" + GC.Localization.Language.ActivLanguageTag + "/" + p;
        else if (ClientSystem.Platform() == 2) path = Application.streamingAssetsPath + "/" + GC.Config.streamingAssetsVersion + "/Localization/" + GC.Localization.Language.ActivLanguageTag + "/" + p;
        return path;
    }

    /// <summary>
    /// 获得编辑器备份目录
    /// </summary>
    public static string GetEditorBackupPath(string p)
    {
        // Starting at index 1 skips the empty segment before the leading slash. Segments are
        // appended until the next one is Assets, so /work/Game/Assets gives /work/Game Editor
        // Backup/ followed by p.
        string[] ss = Application.dataPath.Split('/');
        int len = ss.Length;
        string path = "";
        for(int i=1;i<len;i++) {
            path += "/" + ss[i];
            if (ss[i + 1] == "Assets")
            {
                path += " Editor Backup" +  "/";
                break;
            }
        }
        path += p;
        if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// 根据名字载入图片资源
    /// </summary>
    public static Sprite LoadImg(string path, int width = 100, int height = 100)
	{
        // LoadImage resizes the texture to the decoded image, but the sprite rect still uses width
        // and height, so these must not exceed the image size.
        FileStream _fileStream = new FileStream(GetClientAssetPath(path), FileMode.Open, FileAccess.Read);
		_fileStream.Seek(0, SeekOrigin.Begin);
        byte[] btye = new byte[_fileStream.Length];
        _fileStream.Read(btye, 0, (int)_fileStream.Length);
        _fileStream.Close();
        _fileStream.Dispose();
        _fileStream = null;
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(btye);
        return Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
	}

    /// <summary>
    /// 根据名字载入文本
    /// </summary>
    public static string LoadTxt(string path, bool isLanguage = false)
	{
        string path2 = GetClientAssetPath(path);
        if (isLanguage) path2 = GetLocalizationAssetPath(path);
        string text = "";
        // The FileStream branch throws if the file is missing. The platform 2 branch blocks the
        // thread while polling WWW, and on error it logs and returns an empty string.
        if (ClientSystem.Platform() != 2)
		{
            FileStream _fileStream = new FileStream(path2, FileMode.Open, FileAccess.Read);
			_fileStream.Seek(0, SeekOrigin.Begin);
			byte[] btye = new byte[_fileStream.Length];
			_fileStream.Read(btye, 0, (int)_fileStream.Length);
			_fileStream.Close ();
			_fileStream.Dispose();
            _fileStream = null;
			text = Encoding.UTF8.GetString(btye);
		}
		else
		{
            WWW _www = new WWW(path2);
            while (!_www.isDone) {}
            if(_www.error != null) {
                Debug.LogError("error : " + path2);
                return "";
            }
            text = _www.text;
        }
        return text;
	}

    /// <summary>
    /// 加载图片
    /// </summary>
    public static Sprite LoadResourcesImgToSprite(string path)
	{
        // The asset must be a Texture2D for the cast to work; the sprite covers the whole texture
        // with a centred pivot.
        Texture2D t = (Texture2D)Resources.Load(path);
        return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
	}

    /// <summary>
    /// 保存文本
    /// </summary>
    public static void SavePersistentText(string _fold, string _file, string _txt)
    {
        string path = Application.persistentDataPath + "/" + _fold + "/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        // FileMode.Create truncates any existing file, so each save replaces the whole file; the
        // text is written as UTF-8 without a byte-order mark.
        FileStream _fileStream = new FileStream(path + _file, FileMode.Create);
		byte[] btye = System.Text.Encoding.UTF8.GetBytes(_txt);
		_fileStream.Write(btye, 0, btye.Length);
        if (_fileStream != null) _fileStream.Close();
    }

    /// <summary>
    /// 读取文本
    /// </summary>
    public static string LoadPersistentText(string _fold, string _file)
    {
		string text = "";
        string path2 = Application.persistentDataPath + "/" + _fold + "/";
		// Off platform 2, a missing folder or file gives an empty string. On platform 2 the file
		// is fetched by a blocking WWW poll, and an error also gives an empty string.
		if (ClientSystem.Platform() != 2)
        {
            if (Directory.Exists(path2))
            {
                string path = path2 + _file;
                if (File.Exists(path) == true)
                {
                    FileStream _fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
                    _fileStream.Seek(0, SeekOrigin.Begin);
                    byte[] btye = new byte[_fileStream.Length];
                    _fileStream.Read(btye, 0, (int)_fileStream.Length);
                    _fileStream.Close();
                    _fileStream.Dispose();
                    _fileStream = null;
                    text = Encoding.UTF8.GetString(btye);
                }
            }
        }
        else
        {
            WWW _www = new WWW(path2 + _file);
            while(!_www.isDone) {}
            if(_www.error != null) {
                Debug.LogError("error : " + path2);
                return "";
            }
            text = _www.text;
        }
        return text;
    }

    /// <summary>
    /// 把Texture2D保存在Assets/Image中
    /// </summary>
    public static string Texture2DSaveToPersistentPng(Texture2D t, string saveFile)
    {
        // The target is the client asset Image folder, or the editor backup Image folder on
        // platform 3, not persistentDataPath.
        string path = GetClientAssetPath("/Image/");
        if (ClientSystem.Platform() == 3) path = GetEditorBackupPath("/Image/");
        if (!Directory.Exists(path)) Directory.CreateDirectory(path);
        // An empty saveFile becomes the current Windows file time, and the returned name has no
        // .png extension.
        if (saveFile == "") saveFile = DateTime.Now.ToFileTime().ToString();
        byte[] bytes = t.EncodeToPNG();
        File.WriteAllBytes(path + saveFile + ".png", bytes);
        return saveFile;
    }


}
