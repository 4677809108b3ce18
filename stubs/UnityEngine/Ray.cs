// Part of a plain stand-in for the game engine (UnityEngine 4.x API), used to build and run
// the game's scripts; it is not the engine itself.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = Vector3.Normalize(direction); }
        public Vector3 origin { get; set; }
        public Vector3 direction { get => dir; set => dir = Vector3.Normalize(value); }
        public Vector3 GetPoint(float distance) => origin + dir * distance;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }
}
