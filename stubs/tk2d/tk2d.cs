// Stand-in for the 2D toolkit (tk2d): sprites, text meshes, UI buttons, the UI audio manager and the
// sprite animator, holding just the state the game's scripts read and write.
using System;
using UnityEngine;

public class tk2dSpriteDefinition { public string name; }
public class tk2dSpriteCollectionData : UnityEngine.Object { }
public class tk2dSpriteAnimation : UnityEngine.Object { }
public class tk2dSpriteAnimationClip { public string name; public float fps = 30; }

public class tk2dBaseSprite : MonoBehaviour
{
    public string spriteName = "";
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    public tk2dSpriteCollectionData Collection;
    public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = spriteName }; } }
    public void SetSprite(string name) { spriteName = name; }
}
public class tk2dSprite : tk2dBaseSprite { }
public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public int maxChars = 16;
    public Color color = Color.white;
    public void Commit() { }
}

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName = "";
    public event Action<tk2dUIItem> OnClickUIItem;

    /// <summary>A click: raises OnClickUIItem, then sends the method name to the target.</summary>
    public void SimulateClick()
    {
        if (OnClickUIItem != null) OnClickUIItem(this);
        if (sendMessageTarget && SendMessageOnClickMethodName != "")
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
    }
}

public class tk2dUIAudioManager : MonoBehaviour
{
    public static tk2dUIAudioManager Instance
    {
        get
        {
            foreach (var go in Engine.SceneObjects())
            {
                var m = go.GetComponent<tk2dUIAudioManager>();
                if (m) return m;
            }
            var made = new GameObject("tk2dUIAudioManager");
            made.AddComponent<AudioSource>();
            return made.AddComponent<tk2dUIAudioManager>();
        }
    }
    public AudioClip lastPlayed;
    public void Play(AudioClip clip) { lastPlayed = clip; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public tk2dSpriteAnimation Library;
    public bool playAutomatically;
    /// <summary>The clip Play() starts first: the placeholder library has one, "default".</summary>
    public string defaultClip = "default";
    /// <summary>How long a placeholder clip plays, in seconds.</summary>
    public float clipLength = 0.5f;
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip current;
    float left;
    bool playing;

    public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
    public bool Playing { get { return playing; } }

    void Start() { if (playAutomatically && !playing && current == null) Play(); }
    public void Play() { Play(current != null ? current.name : defaultClip); }
    public void Play(string name)
    {
        current = new tk2dSpriteAnimationClip { name = name };
        left = clipLength;
        playing = true;
    }
    public void Stop() { playing = false; }

    void Update()
    {
        if (!playing) return;
        left -= Time.deltaTime;
        if (left > 0) return;
        playing = false;
        if (AnimationCompleted != null) AnimationCompleted(this, current);
    }
}

namespace tk2dRuntime.TileMap
{
    /// <summary>The toolkit's tile map namespace; the game names it but uses none of it.</summary>
    public static class TileMapNamespace { }
}
