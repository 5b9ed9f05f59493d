// Stand-in for UnityEngine's assets and audio: TextAsset, Texture2D (decoded by StbImageSharp), Sprite, AudioClip, AudioSource.
using System;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }

        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }

        public int height { get; private set; }

        // Decodes a PNG or JPEG and takes its size; false when the bytes are no image.
        public bool LoadImage(byte[] data)
        {
            try
            {
                ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
                width = image.Width;
                height = image.Height;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        public AudioClip(byte[] data)
        {
            length = WavLength(data);
        }

        // Seconds of sound; known for WAV data, 0 otherwise.
        public float length { get; }

        private static float WavLength(byte[] d)
        {
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return 0f;
            int byteRate = 0;
            for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4) + (BitConverter.ToInt32(d, i + 4) & 1))
            {
                string id = Encoding.ASCII.GetString(d, i, 4);
                if (id == "fmt " && i + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
                if (id == "data") return byteRate > 0 ? BitConverter.ToInt32(d, i + 4) / (float)byteRate : 0f;
            }
            return 0f;
        }
    }

    // No sound device: playing only changes the state, and a clip that does not loop stops after its length.
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private bool _loop;
        [SerializeField] private float _volume = 1f;
        private bool _playing;
        private float _startedAt;

        public AudioClip clip { get => _clip; set => _clip = value; }

        public bool loop { get => _loop; set => _loop = value; }

        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }

        public bool isPlaying => _playing && _clip != null && (_loop || Time.time - _startedAt <= _clip.length);

        public void Play()
        {
            _playing = true;
            _startedAt = Time.time;
        }

        public void Stop() => _playing = false;
    }
}
