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

        public string text => Encoding.UTF8.GetString(bytes);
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

        // Decodes a PNG or JPEG and takes its size.
        public void LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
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
        // Seconds of sound, from a canonical 44-byte WAV header: data size over byte rate.
        public AudioClip(byte[] data)
        {
            length = BitConverter.ToInt32(data, 40) / (float)BitConverter.ToInt32(data, 28);
        }

        public float length { get; }
    }

    // No sound device: playing only changes the state, and a clip that does not loop stops after its length.
    public class AudioSource : MonoBehaviour
    {
        private bool _playing;
        private float _startedAt;

        public AudioClip clip { get; set; }

        public bool loop { get; set; }

        public float volume { get; set; } = 1f;

        public bool isPlaying => _playing && clip != null && (loop || Time.time - _startedAt <= clip.length);

        public void Play()
        {
            _playing = true;
            _startedAt = Time.time;
        }

        public void Stop() => _playing = false;
    }
}
