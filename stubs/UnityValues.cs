// Stand-in for UnityEngine's value types and math helpers: Color, Color32, Mathf, Random, SystemLanguage.
using System;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public const float Rad2Deg = 180f / MathF.PI;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0f, 1f);
        public static int FloorToInt(float f) => (int)MathF.Floor(f);
        public static int CeilToInt(float f) => (int)MathF.Ceiling(f);
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        // The int range excludes max (min when max <= min).
        public static int Range(int min, int max) => max > min ? _random.Next(min, max) : min;

        // The float range includes both ends.
        public static float Range(float min, float max) =>
            min + (float)(_random.Next() / (double)(int.MaxValue - 1)) * (max - min);
    }

    /// <summary>
    /// Only five languages, numbered 0 to 4 in this order; Unity's SystemLanguage holds many more,
    /// starting with Afrikaans, so these numeric values differ from Unity's.
    /// </summary>
    public enum SystemLanguage
    {
        Belarusian,
        English,
        Kazakh,
        Russian,
        Ukrainian
    }
}
