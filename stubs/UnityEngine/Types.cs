// Stand-in for the Unity engine: value types, enums and plain assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : new Vector2(); } }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1 / m) : new Vector3(); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Max(float a, float b) { return Math.Max(a, b); }
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
    }

    public enum KeyCode { None = 0, Escape = 27, RightArrow = 275, LeftArrow = 276 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { Android = 11, IPhonePlayer = 8 }
    public enum TextureFormat { RGB24 = 3 }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    // Nothing is rendered: the pixels read are the blank screen's, and the encoders give them raw.
    // A read that falls outside its source (the active render texture, else the screen) fails.
    public class Texture2D : Texture
    {
        byte[] pixels;
        /// <summary>
        /// The format and mipChain arguments are ignored and each pixel always takes three bytes,
        /// where Unity sizes the texture by its format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = false)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int w = RenderTexture.active != null ? RenderTexture.active.width : Screen.width;
            int h = RenderTexture.active != null ? RenderTexture.active.height : Screen.height;
            if (source.x < 0 || source.y < 0 || source.x + source.width > w || source.y + source.height > h)
                throw new ArgumentException("Trying to read pixels out of bounds");
            Array.Clear(pixels, 0, pixels.Length);
        }
        public void Apply() { }
        public byte[] EncodeToPNG() { return (byte[])pixels.Clone(); }
        public byte[] EncodeToJPG() { return (byte[])pixels.Clone(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Here progress can be set and isDone follows it reaching 1; in Unity both are read-only
        /// and set by the engine.
        /// </summary>
        public float progress { get; set; }
        public bool isDone { get { return progress >= 1; } }
    }
    public class ResourceRequest : AsyncOperation { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// isPlaying stays true until Stop or Pause, while in Unity it turns false once the clip
        /// has finished.
        /// </summary>
        public bool isPlaying { get; private set; }
        bool paused;
        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying = isPlaying || paused; paused = false; }
        /// <summary>
        /// Logs the clip's name instead of playing it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { Debug.Log("Sound: " + oneShot.name); }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public float normalizedTime { get; private set; }
        internal AnimatorStateInfo(string state, float normalizedTime) : this() { this.state = state; this.normalizedTime = normalizedTime; }
        public bool IsName(string name) { return name == state; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        string state = string.Empty;
        float stateTime, since, rate = 1;
        public float speed { get { return rate; } set { Advance(); rate = value; } }
        void Advance()
        {
            stateTime += (Time.time - since) * rate;
            since = Time.time;
        }
        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            since = Time.time;
        }
        /// <summary>
        /// The transition duration is ignored and the state switches at once, where Unity blends
        /// over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            AnimationClip clip = runtimeAnimatorController == null ? null : runtimeAnimatorController.animationClips.FirstOrDefault(c => c.name == state);
            return new AnimatorStateInfo(state, clip != null && clip.length > 0 ? stateTime / clip.length : 0);
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// A plain field that nothing moves the body by, unlike Unity, whose physics applies the
        /// velocity each step.
        /// </summary>
        public Vector2 velocity;
    }
    public class BoxCollider2D : Behaviour { }
    public class Collision2D
    {
        public GameObject gameObject { get; private set; }
        public Collision2D(GameObject other) { gameObject = other; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // Maps as an unrotated orthographic camera, whereas Unity also handles perspective and
            // rotated cameras.
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, p.z + c.z);
        }
        public void Render() { }
    }

    // Game Center: sign-in always succeeds here; a reported score is kept and answered true.
    public static class Social
    {
        public class LocalUser
        {
            public bool authenticated { get; internal set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }
        public static LocalUser localUser { get; private set; }
        public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public static int leaderboardShown;
        static Social() { Reset(); }
        internal static void Reset()
        {
            localUser = new LocalUser();
            scores.Clear();
            leaderboardShown = 0;
        }
        public static void ShowLeaderboardUI() { leaderboardShown++; }
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
