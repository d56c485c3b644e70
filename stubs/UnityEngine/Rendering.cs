// Stand-in for the Unity engine: Animator, AnimationCurve, ParticleSystem, renderers, Material, Shader and
// GUILayout. Nothing is drawn or animated; each keeps the state it is given (the state played, colour, shader).
using System;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public string currentState;

        public void Play(string stateName) { currentState = stateName; }
        public void Update(float deltaTime) { }
    }

    // Only a field type here (a curve nobody evaluates).
    [Serializable]
    public class AnimationCurve
    {
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    // Immediate-mode GUI: nothing is drawn.
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }

    public class GUILayoutOption
    {
    }
}
